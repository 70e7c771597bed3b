/// <summary>
/// The map's areas, named by their ground; None is 0, the value before the player enters any area.
/// </summary>
public enum DistrictName
{
	None,
	Lawn,
	Desert,
	Mountain,
	Sandbeach,
}
