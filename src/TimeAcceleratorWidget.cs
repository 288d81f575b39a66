/*
 * Time acceleration runs while the widget is held down. A press starts it if the bar has charge
 * and opens a refill dialog if not; release stops it. Update shows the remaining time, eases the
 * bar toward the available acceleration, and swaps the on/off visuals and the looping sound when
 * acceleration starts or stops. While no acceleration is left it shows a replenish panel with a
 * countdown. Enable and disable both stop acceleration and register or unregister the outbreak
 * slot.
 */
using UnityEngine;

class TimeAcceleratorWidget : MonoBehaviour
{
	UILabel					m_timeLabel;
	UISlider				m_timeBar;
	
	/// <summary>
	/// The accelerating state last applied to the visuals; Update compares it with TimeData to
	/// detect a change.
	/// </summary>
	bool					m_isAccelerationOn;
	
	GameObject				m_accelerationOnState;
	GameObject				m_accelerationOffState;
	GameObject				m_replenishState;
	UILabel					m_replenishTimeLabel;
	ZomberriesButton		m_zomberryButton;
	
	void Awake()
	{
		m_timeLabel = GameObjectUtils.GetChildComponent<UILabel>(transform,"TimeLabel");
		m_timeBar = GameObjectUtils.GetChildComponent<UISlider>(transform,"TimeBar");
		
		m_accelerationOnState = GameObjectUtils.FindChildGameObject( transform, "AccelerationOnState" );
		m_accelerationOffState = GameObjectUtils.FindChildGameObject( transform, "AccelerationOffState" );
		m_replenishState = GameObjectUtils.FindChildGameObject( transform, "ReplenishState" );
		
		m_replenishTimeLabel = GameObjectUtils.GetChildComponent<UILabel>( m_replenishState.transform, "ReplenishLabel" );
		m_zomberryButton = m_replenishState.GetComponentInChildren<ZomberriesButton>();
							
		m_replenishState.SetActiveRecursively(false);
		// The off state is left as set in the scene; UpdateView in OnEnable sets all three states.
		m_accelerationOnState.SetActiveRecursively(false);
	}
	
	void OnEnable()
	{
		TimeData.Instance().StopUberAcceleration();
		SigslotController.RegisterSlot( this, "OnOutbreakStarted");
		
		UpdateView();
	}
	
	void OnDisable()
	{
		TimeData.Instance().StopUberAcceleration();
		// The looping clip plays only while accelerating, so it is stopped only if the last
		// applied state was on.
		if(m_isAccelerationOn)
		{
			GeneralAudioManager.Instance().StopClip("TimeBar");
		}
		SigslotController.UnRegisterSlot(this, "OnOutbreakStarted");
	}
	
	void OnOutbreakStarted(GlobeLocationData location)
	{
	}
	
	void ShowRefillConfirm()
	{
		DialogManager.Instance().ShowFillSpeedUp();
	}
		
	void OnPress(bool isPressed)
	{
		if( isPressed )
		{
			if(TimeData.Instance().IsTimeAccelerationAvailable())
			{
				TimeData.Instance().StartUberAcceleration();
			}
			else
			{
				ShowRefillConfirm();
			}
		}
		else
		{
			TimeData.Instance().StopUberAcceleration();
		}
	}
	
	/// <summary>
	/// Fills the bar after payment; Update then hides the replenish panel once acceleration becomes
	/// available.
	/// </summary>
	void OnZomberriesPaid()
	{
		TimeData.Instance().FillAccelerationBar();
	}
	
	void Update()
	{
		TimeData timeData = TimeData.Instance();
	
		m_timeLabel.text = NGUIUtils.GetNiceTime(timeData.GetTimeRemaining(),"00:00:00");
		// MoveTowards changes the bar by at most Time.deltaTime per frame, so a jump from 0 to 1
		// animates over about one second.
		m_timeBar.sliderValue = Mathf.MoveTowards( m_timeBar.sliderValue, timeData.GetAvailableTimeAcceleration(), Time.deltaTime );
			
		if( m_isAccelerationOn != timeData.IsAccelerating() )
		{
			// UpdateView refreshes m_isAccelerationOn first, so the sound branch below sees the
			// new state.
			UpdateView();
			if(m_isAccelerationOn)
			{
				GeneralAudioManager.Instance().PlayClip("TimeBar",1f,true);
			}
			else
			{
				GeneralAudioManager.Instance().StopClip("TimeBar");
			}
		}
				
		// Update the Zombie berry replenished button
		if( m_replenishState.active == timeData.IsTimeAccelerationAvailable() )
		{
			m_zomberryButton.SetNumZomberriesNeeded(ZomberryParams.Instance().m_fillAccelerationBarCost,"Fill Acceleration Bar");
			
			m_replenishState.SetActiveRecursively(!m_replenishState.active);
		}
		
		if(!timeData.IsTimeAccelerationAvailable())
		{		
			m_replenishTimeLabel.text = NGUIUtils.GetNiceTime(timeData.GetTimeToReplenish(),"00:00:00");
		}
	}
	
	void UpdateView()
	{
		m_isAccelerationOn = TimeData.Instance().IsAccelerating();
		m_accelerationOnState.SetActiveRecursively(m_isAccelerationOn);
		m_accelerationOffState.SetActiveRecursively(!m_isAccelerationOn);	
		m_zomberryButton.SetNumZomberriesNeeded(ZomberryParams.Instance().m_fillAccelerationBarCost,"Fill Acceleration Bar");
	
		m_replenishState.SetActiveRecursively(!TimeData.Instance().IsTimeAccelerationAvailable());
	}	
}
