/// <summary>
/// The kind of place a mission is played in.
/// </summary>
public enum eLocale
{
	CITY,
}
