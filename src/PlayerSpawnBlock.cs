/*
 * Looks up an ExtractionArea among its children in Awake. It then hands that area out on request
 * and can switch the area's object active.
 */
using UnityEngine;

public class PlayerSpawnBlock : MonoBehaviour 
{
	ExtractionArea m_extractionArea;
	
	void Awake()
	{
		m_extractionArea = this.gameObject.GetComponentInChildren<ExtractionArea>();	
	}
	
	public void ActivateExtractionArea()
	{
		m_extractionArea.gameObject.active = true;	
	}
	
	public ExtractionArea GetExtractionArea()
	{
		return m_extractionArea;	
	}
}
