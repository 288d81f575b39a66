using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of regions to pick from: one RegionButton per region, made from the prefab and stacked
/// down the scrollable list below this object.
/// </summary>
public class SelectableLocationWidget : MonoBehaviour
{
	public GameObject m_buttonPrefab;
	public float m_buttonSpacing = 40.0f;

	private UIScrollableList m_list;
	private Vector3 m_listStartPosition;
	private List<RegionButton> m_buttons = new List<RegionButton>();

	void Awake()
	{
		m_list = gameObject.GetComponentInChildren<UIScrollableList>();
		m_listStartPosition = m_list.transform.localPosition;
	}

	public void Clear()
	{
		foreach (RegionButton button in m_buttons)
		{
			Destroy(button.gameObject);
		}
		m_buttons.Clear();
		m_list.transform.localPosition = m_listStartPosition;
	}

	public void Add(RegionData region, bool playerHasScoreInRegion)
	{
		GameObject buttonGO = Instantiate(m_buttonPrefab) as GameObject;
		buttonGO.transform.parent = m_list.transform;
		buttonGO.transform.localPosition = new Vector3(0.0f, -m_buttonSpacing * m_buttons.Count, 0.0f);
		buttonGO.transform.localScale = Vector3.one;

		RegionButton button = buttonGO.GetComponent<RegionButton>();
		button.SetRegion(region, playerHasScoreInRegion);
		m_buttons.Add(button);
	}
}
