/// <summary>
/// Heart is 0 and the default; Plane01 to Plane07 are 1 to 7, and Crown is 8.
/// </summary>
public enum FlagType {
    Heart,
    Plane01,
    Plane02,
    Plane03,
    Plane04,
    Plane05,
    Plane06,
    Plane07,
    Crown,
}
