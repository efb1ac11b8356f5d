using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Holoville.HOTween;
using TMPro;

/// <summary>
/// General helpers for game objects, colours, tweens, strings and time.
/// </summary>
public static class GeneralUtils
{
    #region Public Enums
    public enum Anchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public enum Platform
    {
        Android,
        iOS,
        Editor,
    }
    #endregion

    #region Public Properties
    public static Platform CurrentPlatform
    {
        get
        {
            if (Application.isEditor)
            {
                return Platform.Editor;
            }

            return Application.platform == RuntimePlatform.IPhonePlayer ? Platform.iOS : Platform.Android;
        }
    }

    public static int AndroidAPILevel
    {
        get
        {
            string os = SystemInfo.operatingSystem;
            int index = os.IndexOf("API-", StringComparison.Ordinal);
            int level;
            int end = index + 4;

            while (index >= 0 && end < os.Length && char.IsDigit(os[end]))
            {
                end++;
            }

            if (index >= 0 && int.TryParse(os.Substring(index + 4, end - index - 4), out level))
            {
                return level;
            }

            return 0;
        }
    }
    #endregion

    #region Components
    public static T FindComponentInChild<T>(this GameObject gameObject, string path)
    {
        Transform child = gameObject.transform.Find(path);

        return (child != null) ? child.GetComponent<T>() : default(T);
    }

    /// <summary>
    /// Makes the list hold at least count copies of the template under the parent, each a spacing further from the
    /// template than the last, and shows the first count of them, hiding the rest. Returns the copies made now.
    /// </summary>
    public static List<T> ShowCopies<T>(this Transform parent, List<T> items, T template, int count, Vector3 spacing) where T : Component
    {
        List<T> made = new List<T>();
        while (items.Count < count && template != null)
        {
            T item = UnityEngine.Object.Instantiate(template);
            item.transform.SetParent(parent, false);
            item.transform.localPosition = template.transform.localPosition + spacing * items.Count;
            items.Add(item);
            made.Add(item);
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(i < count);
        }

        return made;
    }

    public static void ToggleGameObject(this GameObject gameObject, bool active)
    {
        if (gameObject != null && gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }
    }

    public static void ToggleCollider(this GameObject gameObject, bool enabled, bool recursive = false)
    {
        Collider[] colliders = recursive ? gameObject.GetComponentsInChildren<Collider>(true) : gameObject.GetComponents<Collider>();

        foreach (Collider collider in colliders)
        {
            collider.enabled = enabled;
        }
    }

    public static void ToggleRenderer(this GameObject gameObject, bool enabled)
    {
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = enabled;
        }
    }

    public static void ToggleRenderer(Component component, bool enabled)
    {
        ToggleRenderer(component.gameObject, enabled);
    }
    #endregion

    #region Colours
    public static void SetMaterialFloat(this GameObject gameObject, string property, float value, bool recursive = false)
    {
        Renderer[] renderers = recursive ? gameObject.GetComponentsInChildren<Renderer>(true) : gameObject.GetComponents<Renderer>();

        foreach (Renderer renderer in renderers)
        {
            renderer.material.SetFloat(property, value);
        }
    }

    public static void SetAlpha(GameObject gameObject, float alpha, bool recursive = true)
    {
        foreach (tk2dBaseSprite sprite in Components<tk2dBaseSprite>(gameObject, recursive))
        {
            Color color = sprite.color;
            color.a = alpha;
            sprite.color = color;
        }

        foreach (TextMeshPro text in Components<TextMeshPro>(gameObject, recursive))
        {
            Color color = text.color;
            color.a = alpha;
            text.color = color;
        }

        foreach (SkeletonAnimation animation in Components<SkeletonAnimation>(gameObject, recursive))
        {
            if (animation.skeleton != null)
            {
                animation.skeleton.A = alpha;
            }
        }
    }

    public static void SetAlpha(Component component, float alpha, bool recursive = true)
    {
        SetAlpha(component.gameObject, alpha, recursive);
    }

    public static void SetColor3(GameObject gameObject, Color color, bool recursive = true)
    {
        foreach (tk2dBaseSprite sprite in Components<tk2dBaseSprite>(gameObject, recursive))
        {
            sprite.color = new Color(color.r, color.g, color.b, sprite.color.a);
        }
    }

    public static void SetColor4(GameObject gameObject, Color color, bool recursive = true)
    {
        foreach (tk2dBaseSprite sprite in Components<tk2dBaseSprite>(gameObject, recursive))
        {
            sprite.color = color;
        }
    }

    public static void SetTextColor3(GameObject gameObject, Color color, bool recursive = true)
    {
        foreach (TextMeshPro text in Components<TextMeshPro>(gameObject, recursive))
        {
            text.color = new Color(color.r, color.g, color.b, text.color.a);
        }
    }

    public static void SetAnimationColor3(GameObject gameObject, Color color, bool recursive = true)
    {
        foreach (SkeletonAnimation animation in Components<SkeletonAnimation>(gameObject, recursive))
        {
            if (animation.skeleton != null)
            {
                animation.skeleton.R = color.r;
                animation.skeleton.G = color.g;
                animation.skeleton.B = color.b;
            }
        }
    }
    #endregion

    #region Tweens
    public static void TweenAlpha(GameObject gameObject, float alpha, float duration, bool recursive = true, TweenParms parms = null)
    {
        bool first = true;

        foreach (tk2dBaseSprite sprite in Components<tk2dBaseSprite>(gameObject, recursive))
        {
            Color color = sprite.color;
            color.a = alpha;
            HOTween.To(sprite, duration, TweenFor(parms, ref first).Prop("color", color));
        }

        foreach (TextMeshPro text in Components<TextMeshPro>(gameObject, recursive))
        {
            Color color = text.color;
            color.a = alpha;
            HOTween.To(text, duration, TweenFor(parms, ref first).Prop("color", color));
        }

        if (first && parms != null)
        {
            HOTween.To(gameObject.transform, duration, parms.Prop("localPosition", gameObject.transform.localPosition));
        }
    }

    public static void KillTween(GameObject gameObject)
    {
        HOTween.Kill(gameObject.transform);

        foreach (tk2dBaseSprite sprite in gameObject.GetComponentsInChildren<tk2dBaseSprite>(true))
        {
            HOTween.Kill(sprite);
        }

        foreach (TextMeshPro text in gameObject.GetComponentsInChildren<TextMeshPro>(true))
        {
            HOTween.Kill(text);
        }
    }
    #endregion

    #region Values
    public static bool IsInRandomRange(float min, float max, float value)
    {
        return UnityEngine.Random.Range(min, max) <= value;
    }

    public static Vector2 Vector3To2(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    public static Vector2 ParseVector2(string text)
    {
        string[] parts = text.Trim('(', ')', ' ').Split(',');

        return new Vector2(float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture),
                           float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    public static void Shuffle<T>(IList<T> list, System.Random random)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            T value = list[i];
            list[i] = list[j];
            list[j] = value;
        }
    }

    public static T Clone<T>(T source) where T : new()
    {
        return ProfileSerializer.Clone(source);
    }
    #endregion

    #region Strings
    public static string Reverse(string text)
    {
        char[] characters = text.ToCharArray();
        Array.Reverse(characters);

        return new string(characters);
    }

    public static string SHA1Hash(string text)
    {
        byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(text));
        StringBuilder builder = new StringBuilder();

        foreach (byte b in hash)
        {
            builder.Append(b.ToString("x2"));
        }

        return builder.ToString();
    }

    public static string RandomString(int length)
    {
        const string characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < length; i++)
        {
            builder.Append(characters[UnityEngine.Random.Range(0, characters.Length)]);
        }

        return builder.ToString();
    }

    public static string RemoveSpaces(string text)
    {
        return text.Replace(" ", string.Empty);
    }
    #endregion

    #region Time
    public static string ConvertToClockTime(int seconds)
    {
        TimeSpan span = TimeSpan.FromSeconds(Mathf.Max(0, seconds));

        return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    public static string ConvertToClockTime(float seconds)
    {
        return ConvertToClockTime(Mathf.CeilToInt(seconds));
    }

    public static int NextMidnight(int time)
    {
        DateTime now = DateTimeOffset.FromUnixTimeSeconds(time).UtcDateTime;

        return (int)new DateTimeOffset(now.Date.AddDays(1), TimeSpan.Zero).ToUnixTimeSeconds();
    }
    #endregion

    #region Private Methods
    private static IEnumerable<T> Components<T>(GameObject gameObject, bool recursive)
    {
        return recursive ? gameObject.GetComponentsInChildren<T>(true) : gameObject.GetComponents<T>();
    }

    private static TweenParms TweenFor(TweenParms parms, ref bool first)
    {
        if (first && parms != null)
        {
            first = false;
            return parms;
        }

        return new TweenParms();
    }
    #endregion
}
