/// <summary>
/// Random numbers used once, as keys that hide the secure values in memory.
/// </summary>
public class Nonce
{
	static System.Random g_random = new System.Random();

	public static long GetNonce()
	{
		return g_random.NextInt64();
	}
}
