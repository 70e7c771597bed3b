/// <summary>
/// Task kinds; Collect is the only one, with value 0.
/// </summary>
public enum TaskType {
    Collect,
}
