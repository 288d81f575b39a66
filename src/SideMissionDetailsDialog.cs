/*
 * Details dialog for a side mission at a globe location. Init fills in the location, rewards and
 * briefing from the mission spec, and whether a callback is given decides between the accept panel
 * and the view-only panel. Update refreshes the countdown each frame. It switches to view-only
 * once the time is below zero and the location's helicopter ID is -1. Every button hides the
 * dialog, and accept or cancel also report the choice through the callback.
 */
using UnityEngine;

class SideMissionDetailsDialog : MonoBehaviour
{
	public delegate void AcceptMissionCallback(bool accepted);

	AcceptMissionCallback	m_callback	= null;

	GameObject m_acceptState;
	GameObject m_viewOnlyState;
	UILabel m_remainingTimeLabel;

	GlobeSideMissionData m_mission = null;
	GlobeLocationData m_location = null;

	void Awake()
	{
		m_acceptState = GameObjectUtils.FindChildTransform(transform, "CanAcceptState").gameObject;
		m_viewOnlyState = GameObjectUtils.FindChildTransform(transform, "ViewOnlyState").gameObject;
		m_remainingTimeLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "TimeLabel");
	}

	public void Init(GlobeLocationData missionLocation, AcceptMissionCallback callback)
	{
		m_callback = callback;
		m_location = missionLocation;

		UILabel locationLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "LocationLabel");
		locationLabel.text = missionLocation.GetLocationName().ToUpper();

		// A null callback opens the dialog view-only, and OnAcceptClicked and OnCancelClicked
		// invoke m_callback without a check.
		m_acceptState.SetActiveRecursively(m_callback != null);
		m_viewOnlyState.SetActiveRecursively(m_callback == null);

		m_mission = GlobeSideMissionDataController.Instance().GetMissionSpec(missionLocation.GetSideMissionID());

		MissionRewardsDetailsWidget rewardsWidget = gameObject.GetComponentInChildren<MissionRewardsDetailsWidget>();
		rewardsWidget.Init(m_mission.m_rewards);

		UILabel briefingLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "BriefingLabel");
		briefingLabel.text = m_mission.GetDescription();
	}

	void Update()
	{
		m_remainingTimeLabel.text = NGUIUtils.GetNiceTime(m_mission.GetRemainingTime(), "00:00:00");
		if(m_callback != null && m_mission.GetRemainingTime() < 0.0f && m_location.GetHelicopterID() == -1)
		{
			m_acceptState.SetActiveRecursively(false);
			m_viewOnlyState.SetActiveRecursively(true);
		}
	}

	void OnAcceptClicked()
	{
		// The dialog is hidden before the callback runs, so anything the callback shows or
		// re-initialises is not then hidden by this handler.
		gameObject.SetActiveRecursively(false);
		m_callback(true);
	}

	void OnCancelClicked()
	{
		gameObject.SetActiveRecursively(false);
		m_callback(false);
	}

	void OnContinueClicked()
	{
		gameObject.SetActiveRecursively(false);
	}
}
