/*
 * A singleton game clock that keeps a doomsday countdown, the stage time played and a
 * time-acceleration bar. OnApplyTimeLapse does the per-step work: while the bar holds charge and
 * acceleration is on, the time scale eases toward its target and the bar drains in proportion to
 * dt. Once the bar is empty it is set to -1, and each quarter gets a refill deadline in
 * CurrentTime seconds. Focus changes stop acceleration and then either apply refills that have
 * come due, or reschedule them and set up notifications.
 */
using UnityEngine;

class TimeData : MonoBehaviour 
{
	float			m_remainingTime;
	float			m_doomsdayTime;
	
	SecureFloat		m_availableTimeAcceleration = (SecureFloat) 1.0f;	// Between 0 - 1
	bool			m_accelerationEnabled;
	bool			m_isUberSpeedEnabled = false;
	float			m_currentTimeScale = 1.0f;
	float			m_targetTimeScale = 1.0f;
	double			m_gameStartTime;
	/// <summary>
	/// The sum of every dt passed to OnApplyTimeLapse since the last reset.
	/// </summary>
	float			m_totalStageTime;
	
	public float	m_baseTimeScale = 1.0f;
	
	float			m_deminishSpeed = 0.1f; // Proportion per second
	
	// Each element is the time it takes to refill the equivalent quarter of the acceleration bar. -1 means inactive
	//                               1/4          2/4         3/4            4/4
	double[]		m_timesOfReplenish = new double[] { -1, -1, -1, -1};

	// Tweakable
	public float	m_hoursPerBar = 24.0f;
	public float	m_minutesPerSecondSpeedUp = 30.0f;
	public float 	m_lerpSpeed = 1.0f;
	
	public float 	m_minutesPerSecondUberSpeedUp = 60.0f;
	public float	m_uberLerpSpeed = 1.0f;

	/// <summary>
	/// Entry i is the number of hours from scheduling until the bar is back to i + 1 quarters, so
	/// with these values half the bar returns after 2 hours.
	/// </summary>
	public float[]	m_hoursToRefill = new float[] { 0.25f, 2.0f, 8.0f, 24.0f };
	
	static TimeData g_instance = null;
	static public TimeData Instance() 
	{
		return g_instance;
	}
	
	void Awake()
	{
		g_instance = this;
		// Converts the bar length into a drain per game second, e.g. 24 hours gives 1 / 86400.
		// Loaded tweaks work it out again.
		m_deminishSpeed = 1.0f / MathUtils.HoursToSeconds(m_hoursPerBar);
	}
	
	void OnSaveTweaks(SaveProfileUtil profile)
	{
		profile.PushPath("TimeData");
		profile.SerialiseValue("m_hoursPerBar", ref m_hoursPerBar);	
		profile.SerialiseValue("m_minutesPerSecondSpeedUp", ref m_minutesPerSecondSpeedUp);
		profile.SerialiseValue("m_minutesPerSecondUberSpeedUp", ref m_minutesPerSecondUberSpeedUp);
        profile.SerialiseValue("m_uberLerpSpeed", ref m_uberLerpSpeed);
		profile.SerialiseValue("m_hoursToRefill", ref m_hoursToRefill);
		profile.PopPath();
	}	
	
	void OnLoadTweaks(LoadProfileUtil profile)
	{
		profile.PushPath("TimeData");
		profile.SerialiseValue("m_hoursPerBar", ref m_hoursPerBar);
		profile.SerialiseValue("m_minutesPerSecondSpeedUp", ref m_minutesPerSecondSpeedUp);
		profile.SerialiseValue("m_minutesPerSecondUberSpeedUp", ref m_minutesPerSecondUberSpeedUp);
        profile.SerialiseValue("m_uberLerpSpeed", ref m_uberLerpSpeed);
		profile.SerialiseValue("m_hoursToRefill", ref m_hoursToRefill);
		profile.PopPath();
		m_deminishSpeed = 1.0f / MathUtils.HoursToSeconds(m_hoursPerBar);
	}
	
	void OnResetProfile()
	{
		m_availableTimeAcceleration = (SecureFloat) 1.0f;
		m_currentTimeScale = 1.0f;
		// Wall-clock minutes at reset; GetTotalMinutesPlayed subtracts this from the current time.
		m_gameStartTime = CurrentTime.GetCurrentTimeInMinutes();
		m_totalStageTime = 0;
	}
	
	void OnLoadProfile(LoadProfileUtil profile)
	{
		profile.SerialiseValue("m_availableTimeAcceleration", ref m_availableTimeAcceleration);
		profile.SerialiseValue("m_currentTimeScale", ref m_currentTimeScale);
		profile.SerialiseValue("m_remainingTime", ref m_remainingTime);
		profile.SerialiseValue("m_doomsdayTime", ref m_doomsdayTime);
		profile.SerialiseValue("m_timesOfReplenish", ref m_timesOfReplenish);
		profile.SerialiseValue("m_gameStartTime", ref m_gameStartTime);
		profile.SerialiseValue("m_totalStageTime", ref m_totalStageTime);

		// A finished countdown is stored as -1 and stays finished, so OnDoomsday is not sent again.
		m_remainingTime = Mathf.Max(m_remainingTime, -1.0f);
	}
	
	void OnSaveProfile(SaveProfileUtil profile)
	{
		profile.SerialiseValue("m_availableTimeAcceleration", ref m_availableTimeAcceleration);
		profile.SerialiseValue("m_currentTimeScale", ref m_currentTimeScale);
		profile.SerialiseValue("m_remainingTime", ref m_remainingTime);
		profile.SerialiseValue("m_doomsdayTime", ref m_doomsdayTime);
		profile.SerialiseValue("m_timesOfReplenish", ref m_timesOfReplenish);
		profile.SerialiseValue("m_gameStartTime", ref m_gameStartTime);
		profile.SerialiseValue("m_totalStageTime", ref m_totalStageTime);
	}
	
	void OnLevelWasLoaded(int levelIndex)
	{
		StopTimeAcceleration();
	}

	void OnApplicationFocus( bool focus ) 
	{
		StopTimeAcceleration();
		
		// On return, refills whose deadlines passed while away are applied. On leaving, a bar that
		// still holds charge has its deadlines restarted from now, while a drained bar keeps the
		// deadlines set when it emptied.
		if(focus == true)
		{
			CheckReplenishTimes();		
		}
		else
		{
			if(m_availableTimeAcceleration > 0.0f)
			{
				ResetReplenishTimes();
			}
			
			SetupNotifications();
		}
		
		StopTimeAcceleration();
	}
	
	void OnResetScenario()
	{
		// Each new scenario restarts the countdown at 1000 hours, converted with HoursToSeconds.
		SetDoomsdayTime(1000.0f);
	}
	
	void OnStartScenario()
	{
	}
	
	void CheckReplenishTimes()
	{
		for(int i=0; i<m_timesOfReplenish.Length; ++i)
		{
			// Entries of -1 are skipped, and because the loop runs upward the highest passed
			// quarter wins. For example, with all four deadlines scheduled and the default refill
			// hours, three hours later quarters one and two have passed and the bar becomes 0.5.
			if(m_timesOfReplenish[i] > 0.0 && CurrentTime.GetCurrentTimeInSeconds() >= m_timesOfReplenish[i])
			{
				float proportion = 0.25f * (i+1);
				
				// Increase
				m_availableTimeAcceleration = (SecureFloat) proportion;

				// Remove active time
				m_timesOfReplenish[i] = -1;
			}
		}
		
		// No longer relevant.
		if(NotificationManager.Instance() != null)
		{
			NotificationManager.Instance().SetBarCompletelyFullTime(-1);
			NotificationManager.Instance().SetBarSegmentRefillTime(-1);
		}
	}
	
	void ResetReplenishTimes()
	{
		// Quarters already full are cleared and the rest get deadlines from now. A bar at 0.6
		// gives floor(2.4) = 2, so entries 2 and 3 are set. The -1 of a drained bar clamps to 0
		// and schedules all four, and a full bar schedules none.
		int firstRefillIndex = Mathf.FloorToInt(Mathf.Max((float)m_availableTimeAcceleration, 0.0f) * 4);
		
		for(int i=0; i<firstRefillIndex; ++i)
		{
			m_timesOfReplenish[i] = -1;
		}
		
		for(int i=firstRefillIndex; i<m_timesOfReplenish.Length; ++i)
		{
			m_timesOfReplenish[i] = CurrentTime.GetCurrentTimeInSeconds() + MathUtils.HoursToSeconds(m_hoursToRefill[i]);
		}
	}
	
	void KillReplenishTimes()
	{
		for(int i=0; i<m_timesOfReplenish.Length; ++i)
		{
			m_timesOfReplenish[i] = -1;
		}

		if(NotificationManager.Instance() != null)
		{
			NotificationManager.Instance().SetBarCompletelyFullTime(-1);
			NotificationManager.Instance().SetBarSegmentRefillTime(-1);
		}
	}
	
	void SetupNotifications()
	{
		if(NotificationManager.Instance() != null)
		{
			// Notification times are durations from now taken from the tweak table, not the stored
			// deadlines. The last entry is used for a full bar, and the first is used only while
			// the bar is below one quarter.
			if((float) m_availableTimeAcceleration < 1.0f)
			{
				NotificationManager.Instance().SetBarCompletelyFullTime(MathUtils.HoursToSeconds(m_hoursToRefill[m_hoursToRefill.Length-1]));
				
				if((float) m_availableTimeAcceleration < 0.25f)
				{
					NotificationManager.Instance().SetBarSegmentRefillTime(MathUtils.HoursToSeconds(m_hoursToRefill[0]));
				}
				else
				{
					NotificationManager.Instance().SetBarSegmentRefillTime(-1);
				}
			}
			else
			{
				NotificationManager.Instance().SetBarCompletelyFullTime(-1);
				NotificationManager.Instance().SetBarSegmentRefillTime(-1);
			}
		}
	}
	
	void OnApplyTimeLapse(float dt)
	{	
		// Time acceleration
		if(m_availableTimeAcceleration > 0.0f)
		{
			// Acceleratio time lapse
			if(m_targetTimeScale > 1.0f)
			{
				if(m_isUberSpeedEnabled)
				{
					// The ease uses Time.deltaTime, which is real frame time, while the drain
					// below uses the passed dt, so a full bar lasts HoursToSeconds(m_hoursPerBar)
					// of summed dt.
					m_currentTimeScale = Mathf.Lerp(m_currentTimeScale, m_targetTimeScale, m_uberLerpSpeed * Time.deltaTime);
				}
				else
				{
					m_currentTimeScale = Mathf.Lerp(m_currentTimeScale, m_targetTimeScale, m_lerpSpeed * Time.deltaTime);
				}
				
				m_availableTimeAcceleration -= m_deminishSpeed * dt;
				
				if(m_availableTimeAcceleration <= 0.0f)
				{
					// Turnoff
					m_accelerationEnabled = false;
					m_isUberSpeedEnabled = false;
					m_currentTimeScale = 1.0f;
					m_targetTimeScale = 1.0f;
					// -1 rather than 0 keeps the empty state below zero, and ResetReplenishTimes
					// clamps it to 0 and so schedules every quarter.
					m_availableTimeAcceleration = (SecureFloat) (-1.0f);
					
					ResetReplenishTimes();
                }
			}
			else
			{
				m_currentTimeScale = 1.0f;
				m_targetTimeScale = 1.0f;			
			}
		}
		else
		{
			// Wait for things to refill.
			if(CurrentTime.GetCurrentTimeInSeconds() > m_timesOfReplenish[0])
			{
				// The first quarter has refilled.
				m_availableTimeAcceleration = (SecureFloat) 0.25f;
				// Only the first deadline is watched in this branch. Once it passes, the bar
				// returns to a quarter, and clearing every deadline and notification means later
				// quarters are not awarded here.
				KillReplenishTimes();
			}
		}
		
		// Doomsday
		if(m_remainingTime >= 0.0f)
		{
			// The countdown runs only while the remaining time is at least 0. After it crosses
			// below zero it is pinned at -1, so OnDoomsday is sent once per countdown.
			m_remainingTime -= dt;
			if(m_remainingTime < 0.0f)
			{
				SigslotController.SendSignal("OnDoomsday");
				m_remainingTime = -1.0f;
				StopTimeAcceleration();
			}
		}
		
		// Accumulate total time played.
		m_totalStageTime += dt;
	}

	public float GetAvailableTimeAcceleration()
	{
		// Hides the -1 empty marker from callers by clamping it to 0.
		return Mathf.Max((float)m_availableTimeAcceleration, 0.0f);
	}
	
	public void StartTimeAcceleration()
	{
		m_accelerationEnabled = true;
		// For example, 30 minutes per second gives a target scale of 1800, and the current scale
		// starts at 900 and eases up from there.
		m_targetTimeScale = 60.0f * m_minutesPerSecondSpeedUp;
		m_currentTimeScale = m_targetTimeScale * 0.5f;
    }
	
	public void StopTimeAcceleration()
	{
		m_isUberSpeedEnabled = false;
		m_accelerationEnabled = false;
		m_currentTimeScale = 1.0f;
		m_targetTimeScale = 1.0f;
    }
	
	public void StartUberAcceleration()
	{
		m_isUberSpeedEnabled = true;
		// Neither m_accelerationEnabled nor the current scale is set here; OnApplyTimeLapse eases
		// toward this target at m_uberLerpSpeed. For example, 60 minutes per second gives 3600.
		m_targetTimeScale = 60.0f * m_minutesPerSecondUberSpeedUp;
	}
	
	public void StopUberAcceleration()
	{
		if(m_isUberSpeedEnabled)
		{
			m_isUberSpeedEnabled = false;
			
			if(m_accelerationEnabled)
			{
				m_targetTimeScale = 60.0f * m_minutesPerSecondSpeedUp;
			}
			else
			{
				m_targetTimeScale = 1.0f;
			}
			// The scale snaps straight to the new target instead of easing, for example back to
			// 1800 when normal acceleration is still on.
			m_currentTimeScale = m_targetTimeScale;
		}
	}
	
	public bool IsAccelerating()
	{
		return m_currentTimeScale > 1.0f;
	}
	
	public bool IsTimeAccelerationAvailable()
	{
		return m_availableTimeAcceleration > 0f;
	}
	
	public float GetTimeToReplenish()
	{
		// Seconds until the first quarter's deadline; the result is negative once that deadline
		// has passed or when the entry is -1.
		return (float)( m_timesOfReplenish[0] - CurrentTime.GetCurrentTimeInSeconds() );
	}
	
	public float GetTimeScale()
	{
		return m_currentTimeScale * m_baseTimeScale;
	}
	
	public void FillAccelerationBar()
	{
		m_availableTimeAcceleration = (SecureFloat) 1.0f;
		ResetReplenishTimes();
    }
	
	public float GetTimePassed()
	{
		return m_doomsdayTime - m_remainingTime;
	}
	
	public float GetTimeRemaining()
	{
		return m_remainingTime;
	}
	
	public float GetTimeProportion()
	{
		// This is 0 at the start of the countdown and 1 at zero remaining; for example, 250 of
		// 1000 hours left gives 0.75.
		return 1.0f - (m_remainingTime / m_doomsdayTime);
	}
	
	public void SetDoomsdayTime(float hours)
	{
		m_doomsdayTime = MathUtils.HoursToSeconds(hours);
		m_remainingTime = m_doomsdayTime;
	}
	
	public double GetTotalMinutesPlayed()
	{
		return CurrentTime.GetCurrentTimeInMinutes() - m_gameStartTime;
	}
	
	public float GetTotalStageTimePlayed()
	{
		return m_totalStageTime;
	}
}
