// Stand-in for NGUI's Localization: looks texts up by key. No language table is loaded, so a key
// comes back as is.
public class Localization
{
	static Localization g_instance = null;

	public static Localization instance
	{
		get
		{
			if (g_instance == null)
			{
				g_instance = new Localization();
			}
			return g_instance;
		}
	}

	public string Get(string key)
	{
		return key;
	}
}
