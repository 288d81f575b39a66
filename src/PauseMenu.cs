/*
 * Runs the pause overlay: a panel that slides on the Y axis between two positions while game time
 * is frozen. Pause moves the panel to m_offPositionY, enables it and sets timeScale to 0. Update
 * then eases it towards m_onPositionY using real time, because scaled time is stopped. Unpause
 * eases it back and restores timeScale only once the panel has arrived. Touch input is passed into
 * the Begin/Update/EndTouch methods, which drive the three buttons and the two volume sliders.
 */
using System.Collections;
using UnityEngine;

class PauseMenu : MonoBehaviour
{
	public float m_offPositionY = 0;
	public float m_onPositionY = 0;

	private static PauseMenu g_instance = null;
	private Camera m_camera = null;
	private HudButton m_unpauseButton = null;
	private HudButton m_quitButton = null;
	private HudButton m_restartButton = null;
	private FrontEndSlider m_musicSlider = null;
	private FrontEndSlider m_sfxSlider = null;
	private eState m_state = eState.E_OUT;
	private float m_lastFrameTime = 0;

	private enum eState
	{
		E_OUT,				// not paused, don't particpate in rendering
		E_TRANS_IN,			// transitioning to paused
		E_IN,				// paused
		E_TRANS_OUT,		// transitioning to unpaused
	}

	void Awake()
	{
		g_instance = this;
	}

	/// <summary>
	/// Waits until the Hud exists, because the buttons and sliders need its camera.
	/// </summary>
	IEnumerator Start()
	{
		while ( Hud.Instance() == null )
		{
			yield return 0;
		}

		m_camera = Hud.Instance().GetHUDCamera();

		Vector3 pos = transform.position;
		pos.y = m_onPositionY;
		transform.position = pos;

		Transform buttonsNode = gameObject.transform.FindChild( "Buttons" );

		m_unpauseButton = HudUtils.FindButton(buttonsNode, "Back");
		m_unpauseButton.Setup( m_camera );

		m_quitButton = HudUtils.FindButton(buttonsNode, "Quit");
		m_quitButton.Setup( m_camera );

		m_restartButton = HudUtils.FindButton(buttonsNode, "Restart");
		m_restartButton.Setup( m_camera );

		Transform slidersNode = gameObject.transform.FindChild( "Sliders" );

		Transform musicNode = slidersNode.FindChild( "Music" );
		m_musicSlider = musicNode.GetComponent<FrontEndSlider>();
		Transform sfxNode = slidersNode.FindChild( "Sfx" );
		m_sfxSlider = sfxNode.GetComponent<FrontEndSlider>();

		// Shows the stored volumes on the sliders before the menu is hidden.
		m_sfxSlider.SetValue( PlayerPreferences.Instance().m_sfxVolume );
		m_musicSlider.SetValue( PlayerPreferences.Instance().m_musicVolume );

		GameObjectUtils.EnableRecursive( transform, false );
	}

	public static PauseMenu Instance()
	{
		return g_instance;
	}

	public void Pause()
	{
		MessageManager2d.Instance().Clear();
		AudioManager.Instance().SetMix(0);
		Vector3 pos = transform.position;
		pos.y = m_offPositionY;
		transform.position = pos;

		GameObjectUtils.EnableRecursive( transform, true );

		m_state = eState.E_TRANS_IN;
		// Resets the real-time clock so the first transition frame does not count the time spent
		// unpaused.
		m_lastFrameTime = Time.realtimeSinceStartup;

		Time.timeScale = 0;
	}

	public void Unpause()
	{
		m_state = eState.E_TRANS_OUT;
	}

	public bool IsPaused()
	{
		// Also true while the panel slides in or out.
		return m_state != eState.E_OUT;
	}

	public void BeginTouch( Vector2 screenPosition )
	{
		m_unpauseButton.BeginTouch( screenPosition );
		m_quitButton.BeginTouch(screenPosition);	
		m_restartButton.BeginTouch(screenPosition);
	}

	public void UpdateTouch(Vector2 screenPosition)
	{
		m_unpauseButton.UpdateTouch(screenPosition);
		m_quitButton.UpdateTouch(screenPosition);	
		m_restartButton.UpdateTouch(screenPosition);

		// A preference is written only when SetValueFromTouch reports a change.
		if ( m_sfxSlider.SetValueFromTouch( screenPosition, m_camera ) )
		{
			PlayerPreferences.Instance().m_sfxVolume = m_sfxSlider.GetValue();
		}

		if ( m_musicSlider.SetValueFromTouch( screenPosition, m_camera ) )
		{
			PlayerPreferences.Instance().m_musicVolume = m_musicSlider.GetValue();
		}
	}

	public void EndTouch(Vector2 screenPosition)
	{
		// Because of the else-if chain, once one button reports a release, the buttons after it
		// are not asked.
		if(m_unpauseButton.EndTouch(screenPosition))
		{
			Unpause();
			AudioManager.Instance().OnConfirmButton();
			AudioManager.Instance().RestoreMix();
		}
		else if(m_quitButton.EndTouch(screenPosition))
		{
			// Time is restarted here because the scene load happens while paused.
			Time.timeScale = 1.0f;
			GameData.GetMissionData().OnQuitMission();
			AudioManager.Instance().OnCancelButton();
			LoadScene.Instance().LoadLevel("StoryScreens");
		}
		else if(m_restartButton.EndTouch(screenPosition))
		{			
			MusicManager.Instance().OnRestartMission();
			AudioManager.Instance().OnCancelButton();
			if ( LoadingScreen.Instance() != null )
			{
				LoadingScreen.Instance().StartReloading();
			}
			else
			{
				GameData.GetMissionData().RestartMission();
			}			
		}
	}

	void Update()
	{
		// Uses realtimeSinceStartup because Time.deltaTime is 0 while timeScale is 0.
		float dt = Time.realtimeSinceStartup - m_lastFrameTime;
		if ( dt > 0.067 ) { dt = 0.067f; } // prevent big jumps from occurring after things have loaded, if things load slowly

		m_lastFrameTime = Time.realtimeSinceStartup;

		UpdateTransition( dt );
	}





	private void UpdateTransition( float dt )
	{
		float speed = 5.0f;

		switch( m_state )
		{
			case eState.E_TRANS_IN:
			{
				Vector3 pos = transform.position;
				// The Lerp factor is dt*5, which is 0.335 at the 0.067 cap, so each frame covers
				// about a third of the remaining distance. The slide then snaps into place within
				// 0.01.
				pos.y = Mathf.Lerp( pos.y, m_onPositionY, dt * speed );
				if ( MathUtils.SloppyCompare( pos.y, m_onPositionY, 0.01f ) )
				{
					pos.y = m_onPositionY; 
					m_state = eState.E_IN;
				}
				transform.position = pos;

				// Kept at 0 each frame in case anything else changes timeScale while the menu
				// opens.
				Time.timeScale = 0;

				break;
			}

			case eState.E_TRANS_OUT:
			{
				Vector3 pos = transform.position;
				pos.y = Mathf.Lerp( pos.y, m_offPositionY, dt * speed );
				// This uses a looser 0.1 tolerance, so closing finishes sooner and time resumes.
				if ( MathUtils.SloppyCompare( pos.y, m_offPositionY, 0.1f ) )
				{
					pos.y = m_offPositionY;
					m_state = eState.E_OUT;
					GameObjectUtils.EnableRecursive( transform, false );
					Time.timeScale = 1;
				}
				transform.position = pos;

				break;
			}

			case eState.E_IN:
			{
				Time.timeScale = 0;
				break;
			}

			case eState.E_OUT:
			{
				break; // nothing to do, just idling
			}			
		}
	}
}
