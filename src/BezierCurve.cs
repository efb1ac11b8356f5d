using UnityEngine;

/// <summary>
/// A quadratic Bézier curve between two points, bowed up between them: the dotted path between map regions.
/// </summary>
public class BezierCurve
{
    public const float Bow = 0.25f;

    private readonly Vector3 start;
    private readonly Vector3 control;
    private readonly Vector3 end;

    public BezierCurve(Vector3 start, Vector3 end)
    {
        this.start = start;
        this.end = end;

        Vector3 middle = (start + end) * 0.5f;
        Vector3 delta = end - start;
        control = middle + new Vector3(-delta.y, delta.x, 0f) * Bow;
    }

    public Vector3 GetPoint(float t)
    {
        float u = 1f - t;

        return start * (u * u) + control * (2f * u * t) + end * (t * t);
    }
}
