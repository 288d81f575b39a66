using UnityEngine;

/// <summary>
/// The route between two locations, with how far the infection has spread along it from each end
/// (0 - 1). It joins both locations and hands itself to GlobeInfectionLineRenderer to be drawn.
/// </summary>
public class GlobeLocationLink : MonoBehaviour
{
	public GlobeLocationData	m_locationA;
	public GlobeLocationData	m_locationB;
	public float				m_infectionLevelA;		// Spread from A towards B
	public float				m_infectionLevelB;		// Spread from B towards A
	public Vector3[]			m_linePoints;

	void Start()
	{
		m_locationA.AddLink(this);
		m_locationB.AddLink(this);
		m_linePoints = new Vector3[] { m_locationA.GetCoords(), m_locationB.GetCoords() };
		GlobeInfectionLineRenderer.Instance().AddDirtyLine(this);
	}

	void OnDestroy()
	{
		GlobeInfectionLineRenderer.Instance().RemoveLine(this);
	}
}
