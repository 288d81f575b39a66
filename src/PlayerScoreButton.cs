using UnityEngine;

/// <summary>
/// One row of a leaderboard: rank, name and score, with a marker on the player's own row and a
/// background while the row's player is highlighted. A click highlights the row's player.
/// </summary>
public class PlayerScoreButton : MonoBehaviour
{
	private LeaderboardScreen m_leaderboardScreen;
	private UILabel m_rankLabel;
	private UILabel m_nameLabel;
	private UILabel m_scoreLabel;
	private GameObject m_background;
	private GameObject m_playerMarker;
	private int m_index;

	void Awake()
	{
		m_rankLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "RankLabel");
		m_nameLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "NameLabel");
		m_scoreLabel = GameObjectUtils.GetChildComponent<UILabel>(transform, "ScoreLabel");
		m_background = GameObjectUtils.FindChildGameObject(transform, "Background");
		m_playerMarker = GameObjectUtils.FindChildGameObject(transform, "PlayerMarker");
	}

	void Start()
	{
		m_leaderboardScreen = GameObjectUtils.FindComponentInParents(transform, typeof(LeaderboardScreen)) as LeaderboardScreen;
	}

	public void Init(int index, LeaderboardData.Score score, bool isPlayer)
	{
		m_index = index;
		m_rankLabel.text = score.m_rank.ToString();
		m_nameLabel.text = score.m_name;
		m_scoreLabel.text = score.m_score.ToString();
		m_playerMarker.SetActiveRecursively(isPlayer);
		ToggleBackground(false);
	}

	public void ToggleBackground(bool show)
	{
		m_background.SetActiveRecursively(show);
	}

	void OnClick()
	{
		m_leaderboardScreen.OnPlayerScoreClicked(m_index);
	}
}
