using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame hands the main camera's direction to the GlobeCulledObjects registered with it, so
/// those on the far side of the globe stop rendering.
/// </summary>
public class GlobeCullingController : MonoBehaviour
{
	static GlobeCullingController	g_instance = null;

	List<GlobeCulledObject>			m_objects = new List<GlobeCulledObject>();

	public static GlobeCullingController Instance()
	{
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
	}

	public void Add(GlobeCulledObject culledObject)
	{
		m_objects.Add(culledObject);
	}

	public void Remove(GlobeCulledObject culledObject)
	{
		m_objects.Remove(culledObject);
	}

	void Update()
	{
		Vector3 cameraDirection = Camera.main.transform.forward;
		foreach (GlobeCulledObject culledObject in m_objects)
		{
			culledObject.UpdateState(cameraDirection);
		}
	}
}
