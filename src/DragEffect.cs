/// <summary>
/// Drag behaviours numbered 0 to 3, adding Spring, then Center, before FastMove.
/// </summary>
public enum DragEffect {
    Inertia,
    InertiaAndSpring,
    InertiaAndSpringAndCenter,
    FastMove
}
