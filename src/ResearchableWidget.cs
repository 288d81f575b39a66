/*
 * Shows one Researchable either as a researchable panel with its point cost or as a researching
 * panel with a progress slider, the remaining time and a pay-to-finish button. Update polls the
 * state every frame and SetState mirrors it into the two panels. Init must run before the first
 * Update, because m_reserachable starts null. Clicking research spends points when the player has
 * enough and otherwise offers a point purchase. Paying to finish logs an analytics event, then
 * finishes the research instantly.
 */
using UnityEngine;
using System.Collections.Generic;

class ResearchableWidget : MonoBehaviour 
{
	Researchable m_reserachable	= null;

	GameObject	m_researchableState;
	GameObject	m_researchingState;

	UILabel		m_pointsLabel;
	UILabel		m_levelETALabel;
	UISlider	m_levelSlider;
	ZomberriesButton	m_zomberriesButton;

	Researchable.eState	m_state = Researchable.eState.MAX;


	void Awake()
	{
		m_researchableState = GameObjectUtils.FindChildGameObject(transform, "ResearchableState");
		m_researchingState = GameObjectUtils.FindChildGameObject(transform, "ResearchingState");

		m_levelSlider = m_researchingState.GetComponentInChildren<UISlider>();
		m_levelETALabel =  GameObjectUtils.GetChildComponent<UILabel>(m_researchingState.transform, "LevelETALabel");
		m_zomberriesButton = m_researchingState.GetComponentInChildren<ZomberriesButton>();

		m_pointsLabel = GameObjectUtils.GetChildComponent<UILabel>(m_researchableState.transform, "RPLabel");
	}

	public void Init(Researchable researchable)
	{
		m_reserachable = researchable;

		m_pointsLabel.text = "" + m_reserachable.m_researchPoints;

		SetState(m_reserachable.GetState());

		// Calling Update at once fills the slider, time and button for an item that is already
		// researching, so they are correct before the next frame.
		Update();
	}

	void Update()
	{
		Researchable.eState state = m_reserachable.GetState();
		if(state != m_state)
		{
			SetState(state);
		}

		if(m_state == Researchable.eState.RESEARCHING)
		{
			m_levelSlider.sliderValue = m_reserachable.GetUpgradeTimePercentage();
			m_zomberriesButton.SetNumZomberriesNeeded(m_reserachable.GetNumZomberriesToFinish(), "Finish Research");
			m_levelETALabel.text = NGUIUtils.GetNiceTime(m_reserachable.GetRemainingTime(), "");
		}
	}

	void OnZomberriesPaidForUpgrade()
	{
		// Track 'GoldPaidForResearch' event
		Dictionary<string, string> eventParams = AnalyticsTracker.Instance().GetParamsDictionary();
		eventParams.Add("CurrentStage", GameStateDataController.Instance().GetCurrentStageIndex().ToString());
		eventParams.Add("TimeInMinutes", TimeData.Instance().GetTotalMinutesPlayed().ToString());
		eventParams.Add("StageTimeInHours", MathUtils.SecondsToHours(TimeData.Instance().GetTotalStageTimePlayed()).ToString());
		eventParams.Add("Item", m_reserachable.GetItemName());
		eventParams.Add("UnlockNumber", m_reserachable.GetResearchableNumber().ToString() );

		AnalyticsTracker.Instance().LogEvent("GoldPaidForResearch", eventParams);

		m_reserachable.InstantFinish();
	}

	void OnResearchClicked()
	{
		// Equal cost and balance count as affordable, e.g. a cost of 50 with 50 points held starts
		// research.
		if(m_reserachable.m_researchPoints <= PlayerData15.Instance().GetNumResearchPoints())
		{
			PlayerData15.Instance().SpendResearchPoints(m_reserachable);
			m_reserachable.StartResearch();
		}
		else
		{
			GameCurrencyController.Instance().ShowConfirmResearchPointPurchase();
		}
	}

	void SetState(Researchable.eState state)
	{
		m_state = state;

		// Any other state, such as LOCKED or UNLOCKED, hides both panels.
		m_researchableState.SetActiveRecursively(m_state == Researchable.eState.RESEARCHABLE);
		m_researchingState.SetActiveRecursively(m_state == Researchable.eState.RESEARCHING);
	}
}
