/// <summary>
/// The build's flags, kept as settings: a release build, English texts by default, no marketing
/// extras.
/// </summary>
public class BuildSettings
{
	static bool g_useLocalisedStrings = false;
	static bool g_marketingBuild = false;

	public static bool IsRelease()
	{
		return true;
	}

	public static bool UseLocalisedStrings()
	{
		return g_useLocalisedStrings;
	}

	public static bool IsMarketingBuild()
	{
		return g_marketingBuild;
	}
}
