using System;

/// <summary>
/// A float kept in memory only scrambled with a nonce, so that a memory scanner cannot find or set
/// it. Converts to and from float explicitly and compares against floats.
/// </summary>
[Serializable]
public class SecureFloat
{
	private long m_scrambled;
	private long m_nonce;

	public SecureFloat(float value)
	{
		m_nonce = Nonce.GetNonce();
		m_scrambled = BitConverter.SingleToInt32Bits(value) ^ m_nonce;
	}

	private float GetValue()
	{
		return BitConverter.Int32BitsToSingle((int)(m_scrambled ^ m_nonce));
	}

	public static explicit operator float(SecureFloat secure) { return secure.GetValue(); }
	public static explicit operator SecureFloat(float f) { return new SecureFloat(f); }
	public static SecureFloat operator -(SecureFloat secure, float f) { return new SecureFloat(secure.GetValue() - f); }
	public static bool operator <(SecureFloat secure, float f) { return secure.GetValue() < f; }
	public static bool operator >(SecureFloat secure, float f) { return secure.GetValue() > f; }
	public static bool operator <=(SecureFloat secure, float f) { return secure.GetValue() <= f; }
	public static bool operator >=(SecureFloat secure, float f) { return secure.GetValue() >= f; }
}
