/// <summary>
/// Which side of its target a tooltip opens on.
/// </summary>
public enum TooltipDirection
{
    Up,
    Down,
    Left,
    Right,
}
