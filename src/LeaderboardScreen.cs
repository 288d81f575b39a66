/*
 * Shows a regional leaderboard on the globe and in a list of player score buttons. A region can be
 * chosen as the root on screen entry, through a child RegionButton or through the parent button.
 * Each choice clears the view and requests data, and LeaderboardUpdated then fills the score
 * buttons, child region list and title, shrinks the updating dialog and highlights the first
 * entry. While the screen is shown, the UpdateView coroutine steps the highlight through the
 * scores on a timer. SetHighlightedPlayer moves the globe blip, button background and camera
 * target together.
 */
using UnityEngine;
using System;
using System.Collections;

class LeaderboardScreen : MonoBehaviour
{
    RegionData m_currentRegion;
    LeaderboardData.RegionLeaderboard m_currentLeaderboard;
    /// <summary>
    /// Index of the highlighted score button and blip; -1 means none.
    /// </summary>
    int m_currentPlayer = -1;
    SelectableLocationWidget    m_locationList;
    GameObject m_parentButton;
    UILabel m_titleLabel;
    GameObject m_updatingDialog;
    PlayerScoreButton[] m_playerScoreButtons;
    float m_timeToCycle;
    float m_timeToShowNewActivity = 5.0f;

    void Awake()
    {
        m_parentButton = GameObjectUtils.FindChildTransform(transform, "ParentButton").gameObject;
        m_locationList = gameObject.GetComponentInChildren<SelectableLocationWidget>();
        m_updatingDialog = GameObjectUtils.FindChildGameObject(transform, "UpdatingDialogue");

        var playerLabels = GameObjectUtils.FindChildTransform(transform, "PlayerLabels");

        // The buttons found under PlayerLabels are ordered by object name by the sort below, so
        // index 0 is the top score row.
        m_playerScoreButtons = playerLabels.GetComponentsInChildren<PlayerScoreButton>();
        m_titleLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "TitleLabel");

        // fix order of button children
        Array.Sort<PlayerScoreButton>(m_playerScoreButtons, SortPlayerButtons);

        DisablePlayerLabels();
    }

    /// <summary>
    /// Uses plain string comparison, so numbered names need the same digit count: Player10 sorts
    /// before Player2.
    /// </summary>
    private int SortPlayerButtons(PlayerScoreButton a, PlayerScoreButton b)
    {
        return a.name.CompareTo(b.name);
    }

    void DisablePlayerLabels()
    {
        foreach (var scoreButton in m_playerScoreButtons)
        {
            scoreButton.gameObject.SetActiveRecursively(false);
        }
    }

    void OnTransitionToScreenFinished()
    {
        SetCurrentRegion(WorldLocationData.Instance().GetRootRegion());
        // Started by name so that OnTransitionAwayFromScreenFinished can stop it with the same
        // string.
        StartCoroutine("UpdateView");

        // The request above is made either way; this message only tells the player that no network
        // was found.
        if (!HttpUtils.HasNetworkConnection())
        {
            if (BuildSettings.UseLocalisedStrings())
            {
                DialogManager.Instance().ShowContinue(Localization.instance.Get("TEXT_Leaderboard_Error"), null);
            }
            else
            {
                DialogManager.Instance().ShowContinue("There was a problem contacting the leaderboards. Please check your Internet connection.", null);
            }
        }
    }

    void OnTransitionAwayFromScreenFinished()
    {
        LeaderboardGlobeRenderer.Instance().Clear();

        StopCoroutine("UpdateView");
    }

    void OnTransitionToScreenStarted()
    {
        GlobeController.Instance().HideGrid();
        GlobeController.Instance().AutoSpin();
        LeaderboardData.Instance().RefreshPlayerRegions();
        
        // Resets the updating dialog to full size; HideUpdatingDialog shrinks it from here once
        // data arrives.
        m_updatingDialog.transform.localScale = Vector3.one * 1.5f;
    }

    void OnBackClicked()
    {
        FrontEndStateController.Instance().TransitionToNewScreen("MissionScreen");
    }

    public void SetCurrentRegion( RegionData region )
    {
        // Clears the list, parent button, score rows and blips before the request, so none of the
        // old region's data shows while the new one loads.
        m_locationList.Clear();
        m_parentButton.SetActiveRecursively(false);

        DisablePlayerLabels();

        // hide old blips        
        LeaderboardGlobeRenderer.Instance().Clear();

        LeaderboardData.Instance().RequestLeaderboard( region, LeaderboardUpdated );
    }

    void LeaderboardUpdated(LeaderboardData.RegionLeaderboard leaderboard)
    {
        // Responses that arrive after the screen object is deactivated are dropped.
        if (!gameObject.active)
            return;

        // Shrinking starts before the region check, so the dialog also hides for an unknown
        // region.
        StartCoroutine(HideUpdatingDialog());

        // The old highlight index no longer matches these buttons. Resetting it stops
        // SetHighlightedPlayer from hiding a blip from the previous data.
        m_currentPlayer = -1;

        m_currentRegion = WorldLocationData.Instance().GetRegion(leaderboard.m_id);
        if (null == m_currentRegion) 
        {
            Debug.LogWarning("LeaderboardUpdated for unknown region: " + leaderboard.m_id);
            return;
        }

        LeaderboardGlobeRenderer.Instance().ShowLeaderboard(leaderboard);
        m_currentLeaderboard = leaderboard;

        // Fills only as many rows as there are buttons; for example, 25 scores with 10 buttons
        // fill 10.
        int numLeaders = Mathf.Min(leaderboard.m_scores.Count, m_playerScoreButtons.Length);
        bool bShowsInTopTen = false;
    
        for (int s = 0; s < numLeaders; s++)
        {
            m_playerScoreButtons[s].gameObject.SetActiveRecursively(true);
            // A row is the player's own when its token equals R2Settings.PlayerToken().
            bool isPlayer = leaderboard.m_scores[s].GetPlayerToken() == R2Settings.PlayerToken();
            m_playerScoreButtons[s].Init(s, leaderboard.m_scores[s], isPlayer);
            bShowsInTopTen |= isPlayer;
        }
    
        // add player if not inside top 10
        if (!bShowsInTopTen)
        {
            var playerScore = LeaderboardData.Instance().GetPlayersScore(leaderboard);
            if (null != playerScore)
            {
                // The player's own score goes in the row after the last leader, or into the last
                // button when every button is taken, replacing that leader. With 10 buttons and 10
                // scores it lands at index 9; with 4 scores it lands at index 4.
                var playerButtonIndex = Mathf.Min(numLeaders, m_playerScoreButtons.Length - 1);
                m_playerScoreButtons[playerButtonIndex].gameObject.SetActiveRecursively(true);
                m_playerScoreButtons[playerButtonIndex].Init(playerButtonIndex, playerScore, true );
            }
        }

        // cycle-selection
        if (leaderboard.m_scores.Count > 0)
            SetHighlightedPlayer(0, 6.0f);

        GlobeController.Instance().SetTargetZoomScale( 0.0f );

        // Each child region becomes a list entry, starred when the player has a score in it.
        for( int index = 0; index < m_currentRegion.GetChildCount(); ++index)
        {
            RegionData region = m_currentRegion.GetChild(index);
            m_locationList.Add( region, LeaderboardData.Instance().IsPlayerInRegion( region.m_id ) );
        }

        // Only the root has no parent; it gets the Global title and hides the parent button.
        RegionData parent = WorldLocationData.Instance().GetParentRegion( m_currentRegion.m_id );
        if ( parent != null )
        {
            m_parentButton.SetActiveRecursively(true);
            m_titleLabel.text = m_currentRegion.m_name;
        }
        else
        {
            m_parentButton.SetActiveRecursively(false);
            if (BuildSettings.UseLocalisedStrings())
            {
                m_titleLabel.text = Localization.instance.Get("TEXT_Leaderboard_Global");
            }
            else
            {
                m_titleLabel.text = "Global";
            }
            GlobeController.Instance().PlayerSpin(0.0f);
        }
    }

    /// <summary>
    /// Shrinks only the y scale, at 7 units per second. From the 1.5 set on transition start this
    /// takes about 0.21 s, after which the dialog is deactivated.
    /// </summary>
    IEnumerator HideUpdatingDialog()
    {
        Vector3 scale = m_updatingDialog.transform.localScale;
        while( scale.y > 0.0f)
        {
            scale.y -= Time.deltaTime*7.0f;
            m_updatingDialog.transform.localScale = scale;
            yield return 0;
        }
        m_updatingDialog.SetActiveRecursively(false);

    }

    void OnParentClicked()
    {
        RegionData parent = WorldLocationData.Instance().GetParentRegion( m_currentRegion.m_id );
        if ( parent != null )
            SetCurrentRegion(parent);
    }

    IEnumerator UpdateView()
    {
        // Timers reset each time the coroutine starts. The first highlight comes as soon as scores
        // exist, because m_timeToCycle starts at zero and the first subtraction takes it below
        // zero.
        m_timeToShowNewActivity = 1.0f;
        m_currentPlayer = -1;
        m_timeToCycle = 0.0f;

        for (;;)
        {
            // Only scores with a button are cycled through.
            int numScores = Mathf.Min(LeaderboardGlobeRenderer.Instance().GetNumScores(), m_playerScoreButtons.Length);
            // Counts blips from the globe renderer, capped by the button count, so the index stays
            // valid for both.
            if ( numScores > 0 )
            {
                m_timeToCycle -= Time.deltaTime;
                if ( m_timeToCycle < 0.0f)
                {
                    // Wraps to the first entry, so with 3 scores, index 2 moves to 0. Each
                    // automatic step then waits 4 s.
                    int nextPlayerIndex = m_currentPlayer+1;
                    if ( nextPlayerIndex >= numScores )
                        nextPlayerIndex = 0;

                    SetHighlightedPlayer(nextPlayerIndex, 4.0f);
                }

                // Called every frame while scores exist, passing the current index and the globe's
                // zoom scale.
                LeaderboardGlobeRenderer.Instance().SetFOVScale(m_currentPlayer, GlobeController.Instance().GetZoomScale());
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Requires m_currentLeaderboard to hold a score at playerIndex and a button at that index.
    /// timeToStartCycle is how long the highlight stays before automatic cycling moves on: 6 s
    /// after new data, 4 s per cycle step and 10 s after a click.
    /// </summary>
    void SetHighlightedPlayer( int playerIndex, float timeToStartCycle)
    {
        // hide current blip
        if ( m_currentPlayer != -1)
        {
            LeaderboardGlobeRenderer.Instance().HideBlip(m_currentPlayer);
            m_playerScoreButtons[m_currentPlayer].ToggleBackground(false);
        }
        
        // set new blip
        m_currentPlayer = playerIndex;
        LeaderboardGlobeRenderer.Instance().ShowBlip(m_currentPlayer);

        m_playerScoreButtons[m_currentPlayer].ToggleBackground(true);

        // focus blip
        LeaderboardData.Score score = m_currentLeaderboard.m_scores[ m_currentPlayer ];
        // When the score has no position, the globe centres on the current region's coordinates.
        if ( score.HasLongLat( ) ) {
        	GlobeController.Instance().SetTarget( score.GetLong(), score.GetLat(), 0.05f );
        }
        else 
        {
        	GlobeController.Instance().SetTarget( m_currentRegion.m_long, m_currentRegion.m_lat, 0.05f );
        }

        m_timeToCycle = timeToStartCycle;
    }

    public void OnPlayerScoreClicked(int playerIndex)
    {
        // A click holds the chosen row for 10 s, after which automatic cycling resumes from that
        // row.
        SetHighlightedPlayer(playerIndex, 10f);
    }
}
