using UnityEngine;

/// <summary>
/// The credits, scrolling up the screen from their start.
/// </summary>
public class CreditsScroll : BanditsBehaviour
{
    public float Speed = 30f;
    public Vector3 StartPosition;

    public void ResetScroll()
    {
        transform.localPosition = StartPosition;
    }

    private void Update()
    {
        transform.localPosition += new Vector3(0f, Speed * Time.deltaTime, 0f);
    }
}
