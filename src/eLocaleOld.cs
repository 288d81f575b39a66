/// <summary>
/// The locales of the older level specs; NUM_LOCALS marks a spec with none set.
/// </summary>
public enum eLocaleOld
{
	CITY,
	NUM_LOCALS,
}
