/// <summary>
/// The game modes a mission can be played in.
/// </summary>
public enum eMode
{
	EXTERMINATE,
	RESCUE,
	TUTORIAL,
}
