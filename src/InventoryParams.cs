using UnityEngine;

/// <summary>
/// Which side wins when the server's and the client's balances differ: the client's values are
/// sent to the server, or the server's are taken by the client. By default neither: a difference
/// is only logged.
/// </summary>
public class InventoryParams : MonoBehaviour
{
	public bool m_enforceLocalValues = false;
	public bool m_enforceServerValues = false;

	static InventoryParams g_instance = null;

	void Awake()
	{
		g_instance = this;
	}

	public static InventoryParams Instance()
	{
		return g_instance;
	}

	public bool EnforceLocalValues()
	{
		return m_enforceLocalValues;
	}

	public bool EnforceServerValues()
	{
		return m_enforceServerValues;
	}
}
