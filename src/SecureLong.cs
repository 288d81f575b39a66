/*
 * Stores a long together with two checks made with a per-write XOR key: the value XORed with the
 * key, and the value's bitwise complement alongside that complement XORed with the key. Every read
 * verifies the value. If the value fails its check but the complement pair still agrees, the value
 * is restored from the complement; otherwise the event is logged, the value is set to zero, the
 * profile is saved and the application quits. Arithmetic operators always build a new instance,
 * which gets a new key.
 */
using UnityEngine;
using System;

[Serializable]
public class SecureLong 
{
	private long m_value;
	private long m_hash;

	private long m_hashCode;
	private long m_reverse;
	private long m_reverseHash;
	private string m_id = string.Empty;

	public SecureLong(long i) 
	{
		SetValue(i);
	}

	private long GetHash(long val)
	{
		return val ^ m_hashCode;
	}

	public long GetValue ()
	{
		long hash = GetHash(m_value);
		if (hash != m_hash)
		{
			// Not matching stored hash, is the value hacked or just corrupt

			long reverseHash = GetHash(m_reverse);
			if (reverseHash == m_reverseHash)
			{
				// Must be corrupttion - just reset values
				SetValue(~m_reverse);
			}
			else
			{
				// Hacking
				AnalyticsTracker.Instance().LogEvent("Value Hacked", null);
				SetValue(0);
				ProfileManager.Instance().Save(false, false);
				Application.Quit();
			} 
		}
		return m_value;
	}
	
	public void SetValue(long value)
	{
		// The key is replaced on every write, so both checks are recomputed from it. For example,
		// storing 5 gives m_reverse = ~5 = -6. If m_value later reads 9, then 9 XOR key differs
		// from m_hash, but -6 XOR key still matches m_reverseHash, so GetValue restores ~(-6) = 5.
		m_hashCode = Nonce.GetNonce();
		m_hash = GetHash(value);
		m_value = value;

		m_reverse = ~m_value;
		m_reverseHash = GetHash(m_reverse);
	}

	public override bool Equals(object obj) 
	{
		if (obj == null) return false;
		
		// If parameter cannot be cast to SecureLong return false.
		SecureLong p = obj as SecureLong;
		if ((object)p == null) return false;
		return this.GetValue() == p.GetValue();
	}
	
	public bool Equals(SecureLong p) 
	{
		// If parameter is null return false:
		if ((object)p == null) return false;
		return this.GetValue() == p.GetValue();
	}

	public override int GetHashCode() {return m_value.GetHashCode();}

	public override string ToString ()
	{
		return m_value.ToString();
	}
	
	public static implicit operator long(SecureLong secure) { return ReferenceEquals(secure, null) ? 0 : secure.GetValue();}
	public static implicit operator SecureLong(long i) {return new SecureLong(i);}
	public static SecureLong operator -(SecureLong secure, long i) { return new SecureLong(secure.GetValue() - i); }
	public static SecureLong operator -(long i, SecureLong secure) { return new SecureLong(i - secure.GetValue()); }
	public static SecureLong operator --(SecureLong i) { return new SecureLong(i.GetValue() - 1); }
	public static SecureLong operator +(SecureLong secure, long i) { return new SecureLong(secure.GetValue() + i); }
	public static SecureLong operator +(long i, SecureLong secure) { return new SecureLong(i + secure.GetValue ()); }
	public static SecureLong operator ++(SecureLong i) { return new SecureLong(i.GetValue() + 1); }
	/// <summary>
	/// These equality operators call GetValue, so each comparison runs the same check as an
	/// ordinary read.
	/// </summary>
	public static bool operator ==(SecureLong secure, long i) { return secure.GetValue() == i; }
	public static bool operator !=(SecureLong secure, long i) { return secure.GetValue() != i; }
	public static bool operator ==(long i, SecureLong secure) { return i == secure.GetValue(); }
	public static bool operator !=(long i, SecureLong secure) { return i != secure.GetValue(); }
}
