/*
 * Turns the first child mesh renderer 90 degrees about its local y axis at a rate set by m_speed.
 * Each turn also applies the material chosen by m_blend.
 */
using UnityEngine;

public class TvStatic : MonoBehaviour 
{
	public float m_speed = 20f;
	public Material m_materialNormal;
	public Material m_materialBlend;
	public bool m_blend;
	
	MeshRenderer m_mesh;
	
	float m_timer;
	
	private void Awake()
	{
		m_mesh = GetComponentInChildren<MeshRenderer>();
	}
	
	private void Update()
	{	
		m_timer += Time.deltaTime * m_speed;

		if (m_timer > 1f)
		{
			// Subtracting one instead of zeroing carries leftover time forward, so a speed of 20
			// averages about 20 turns per second.
			m_timer --;
			
			Vector3 euler = m_mesh.transform.localEulerAngles;
			euler.y += 90f;
			m_mesh.transform.localEulerAngles = euler;
			
			m_mesh.material = m_blend ? m_materialBlend : m_materialNormal;
		}
	}
	
}
