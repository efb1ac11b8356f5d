/// <summary>
/// Transform extensions.
/// </summary>
using UnityEngine;

public static class TransformExtensions
{
    public static void SetX(this Transform transform, float x)
    {
        // The world position is rebuilt with only x replaced, because Vector3 is a value type and
        // transform.position cannot be edited one axis at a time.
        Vector3 newPos = new Vector3(x, transform.position.y, transform.position.z);
        transform.position = newPos;
    }

    /// <summary>
    /// For example, a position of (1, 2, 3) with SetY(5) becomes (1, 5, 3).
    /// </summary>
    public static void SetY(this Transform transform, float y)
    {
        Vector3 newPos = new Vector3(transform.position.x, y, transform.position.z);
        transform.position = newPos;
    }

    /// <summary>
    /// The whole vector is written back in one assignment, so y and z keep their current world
    /// values.
    /// </summary>
    public static void SetZ(this Transform transform, float z)
    {
        Vector3 newPos = new Vector3(transform.position.x, transform.position.y, z);
        transform.position = newPos;
    }

    /// <summary>
    /// Local variants do the same on localPosition, which is relative to the parent, so the
    /// resulting world position depends on the parent's transform.
    /// </summary>
    public static void SetLocalX(this Transform transform, float x)
    {
        Vector3 newPos = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        transform.localPosition = newPos;
    }

    public static void SetLocalY(this Transform transform, float y)
    {
        Vector3 newPos = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        transform.localPosition = newPos;
    }

    public static void SetLocalZ(this Transform transform, float z)
    {
        Vector3 newPos = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        transform.localPosition = newPos;
    }
}
