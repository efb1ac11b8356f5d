using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// Turns the player's profile (and any object made of serialized fields, lists and nested classes) into a
/// Hashtable for JSON and back, as Unity serializes it: public fields and [SerializeField] ones.
/// </summary>
public static class ProfileSerializer
{
    #region Private Constants
    private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    #endregion

    #region Public Methods
    public static Hashtable ConvertToHashTable(object source, string name)
    {
        Hashtable table = (Hashtable)ToValue(source);
        table["__name"] = name;

        return table;
    }

    public static void ApplyToObject(object target, Hashtable table)
    {
        if (table == null)
        {
            return;
        }

        foreach (FieldInfo field in SerializedFields(target.GetType()))
        {
            if (table.ContainsKey(field.Name))
            {
                field.SetValue(target, FromValue(table[field.Name], field.FieldType, field.GetValue(target)));
            }
        }
    }

    public static T Clone<T>(T source) where T : new()
    {
        T copy = new T();
        ApplyToObject(copy, JSON.JsonDecode(JSON.JsonEncode(ToValue(source))) as Hashtable);

        return copy;
    }

    /// <summary>
    /// Packs JSON text as the server keeps a profile: LZF-compressed UTF-8, in base64.
    /// </summary>
    public static string Encode(string json)
    {
        return Convert.ToBase64String(CLZF2.Compress(Encoding.UTF8.GetBytes(json)));
    }

    public static string Decode(string encoded)
    {
        try
        {
            return Encoding.UTF8.GetString(CLZF2.Decompress(Convert.FromBase64String(encoded)));
        }
        catch (FormatException)
        {
            return encoded;
        }
    }
    #endregion

    #region Private Methods
    private static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        List<FieldInfo> fields = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(FieldFlags))
            {
                if (field.IsLiteral || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }

                if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                {
                    fields.Add(field);
                }
            }
        }

        return fields;
    }

    private static object ToValue(object value)
    {
        if (value == null || value is string || value is bool)
        {
            return value;
        }

        Type type = value.GetType();
        if (type.IsEnum)
        {
            return Convert.ToInt64(value);
        }

        if (type.IsPrimitive || value is decimal)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        if (value is IList list)
        {
            ArrayList array = new ArrayList();
            foreach (object item in list)
            {
                array.Add(ToValue(item));
            }

            return array;
        }

        if (value is Vector2 v2)
        {
            return new ArrayList() { (double)v2.x, (double)v2.y };
        }

        if (value is Vector3 v3)
        {
            return new ArrayList() { (double)v3.x, (double)v3.y, (double)v3.z };
        }

        Hashtable table = new Hashtable();
        foreach (FieldInfo field in SerializedFields(type))
        {
            table[field.Name] = ToValue(field.GetValue(value));
        }

        return table;
    }

    private static object FromValue(object value, Type type, object existing)
    {
        if (value == null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        if (type == typeof(string))
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        if (type.IsEnum)
        {
            return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }

        if (type.IsPrimitive || type == typeof(decimal))
        {
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        if (type == typeof(Vector2) || type == typeof(Vector3))
        {
            ArrayList parts = (ArrayList)value;
            float x = Convert.ToSingle(parts[0]), y = Convert.ToSingle(parts[1]);

            return type == typeof(Vector2) ? (object)new Vector2(x, y) : new Vector3(x, y, parts.Count > 2 ? Convert.ToSingle(parts[2]) : 0f);
        }

        if (type.IsArray)
        {
            ArrayList items = (ArrayList)value;
            Array array = Array.CreateInstance(type.GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                array.SetValue(FromValue(items[i], type.GetElementType(), null), i);
            }

            return array;
        }

        if (typeof(IList).IsAssignableFrom(type))
        {
            IList list = (IList)Activator.CreateInstance(type);
            Type itemType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
            foreach (object item in (ArrayList)value)
            {
                list.Add(FromValue(item, itemType, null));
            }

            return list;
        }

        object target = existing ?? Activator.CreateInstance(type, true);
        ApplyToObject(target, value as Hashtable);

        return target;
    }
    #endregion
}
