/// <summary>
/// Where a soldier is: at base, or out on a mission with a helicopter.
/// </summary>
public enum eSoldierLocation
{
	AT_BASE,
	ON_MISSION,
}
