/*
 * Drives a slider from the global population as a fraction of the starting population, and
 * rewrites it only when the population has moved more than 0.01 since the last write.
 */
using UnityEngine;

class GlobalPopulationWidget : MonoBehaviour
{

	UISlider	m_slider;
	float		m_population;
	float		m_invStartPopulation;

	void Awake()
	{
		m_slider = gameObject.GetComponentInChildren<UISlider>();
		m_population = GlobeDataController.Instance().GetGlobalPopulation();
		m_invStartPopulation = 1.0f/GlobeDataController.Instance().GetGlobalStartPopulation();
	}
	
	void Update()
	{
		float population = GlobeDataController.Instance().GetGlobalPopulation();
		if( Mathf.Abs(population-m_population) > 0.01f )
		{
			m_population = population;
			
			// Cap it between (0 and 1) but have more detail at the lower end
			float popValue = m_population * m_invStartPopulation;
			// Example: a ratio of 0.5 subtracts min(0.75, 0.15) and shows 0.35, while a ratio of 1
			// subtracts min(0, 0.3) and stays at 1.
			popValue -= Mathf.Min(1.0f - popValue*popValue, popValue*0.3f);
			
			m_slider.sliderValue = popValue;
		}
	}
}
