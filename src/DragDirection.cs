/// <summary>
/// Two drag axes, implicitly numbered 0 for Horizontal and 1 for Vertical.
/// </summary>
public enum DragDirection {
    Horizontal,
    Vertical,
}
