/// <summary>
/// When a mission is played.
/// </summary>
public enum eTimeOfDay
{
	DAY,
	NIGHT,
}
