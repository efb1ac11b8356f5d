/// <summary>
/// GameObject extensions.
/// </summary>
using DisableLogging;
using UnityEngine;

public static class GameObjectExtensions
{
    public static T GetSafeComponent<T>(this GameObject obj) where T : MonoBehaviour
    {
        T component = obj.GetComponent<T>();

        // A missing component is logged as an error against obj but still returned as null, so
        // callers must check the result.
        if (component == null)
            Logger.LogError("Expected to find component of type " + typeof(T) + " but found none. ", obj);

        return component;
    }

    public static void SetLayerRecursively(this GameObject obj, int newLayer)
    {
        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            // Recursing into each child transform moves the whole hierarchy under obj onto
            // newLayer, not just obj itself.
            child.gameObject.SetLayerRecursively(newLayer);
        }
    }

}
