/*
 * Switches a build button between an available view and a building view by polling the tower data
 * controller every frame, and refreshes a countdown label while a build runs. Clicking the
 * available view pushes the build screen, and paying through the zomberry button finishes the
 * current build at once.
 */
using UnityEngine;

internal class BuildButtonWidget : MonoBehaviour
{
	private GameObject m_availableState;
	private GameObject m_buildingState;
	private UILabel m_etaLabel;
	private ZomberriesButton m_zomberryButton;
	private TowerLocationDataController m_towerController;
	bool m_isBuilding = false;

	void Awake()
	{
		m_availableState = GameObjectUtils.FindChildGameObject(transform, "BuildButton_Available");
		m_buildingState = GameObjectUtils.FindChildGameObject(transform, "BuildButton_Building");
		m_zomberryButton = gameObject.GetComponentInChildren<ZomberriesButton>();
		m_etaLabel = GameObjectUtils.GetChildComponent<UILabel>(m_buildingState.transform, "ETALabel");
		m_towerController = TowerLocationDataController.Instance();

		UpdateState();
	}

	void OnEnable()
	{
		UpdateState();	// Because the zomberry cost might have changed whilst we where off the screen
	}

	void Update()
	{
		// UpdateState only runs when the building flag has changed since it was last read, so the
		// child views and the cost are not reset every frame.
		if (m_isBuilding != m_towerController.IsBuilding())
		{
			UpdateState();
		}

		if (m_isBuilding)
		{
			// The remaining build time is formatted again every frame while building, using the
			// given pattern as the format.
			m_etaLabel.text = NGUIUtils.GetNiceTime(m_towerController.GetBuildTimeRemaining(), "00:00:00");
		}
	}

	void UpdateState()
	{
		m_isBuilding = m_towerController.IsBuilding();
		m_availableState.SetActiveRecursively(!m_isBuilding);
		m_buildingState.SetActiveRecursively(m_isBuilding);

		// If we're building initialise the buy-finish button with the cost
		if (m_isBuilding)
		{
			// The finish cost is read each time the building view is entered rather than cached in
			// Awake.
			int cost = ZomberryParams.Instance().GetTowerBuildCost();
			m_zomberryButton.SetNumZomberriesNeeded(cost, "Finish Building");
		}
	}

	void OnBuildClicked()
	{
		FrontEndStateController.Instance().PushScreen("BuildScreen");
	}

	void OnBuildingClicked()
	{
		// ignore; zomberry button will always do the right thing
	}

	void OnZomberriesPaid()
	{
		m_towerController.InstantFinishBuild();
	}
}
