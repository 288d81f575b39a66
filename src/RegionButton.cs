/*
 * One entry in the leaderboard's region list. SetRegion shows the region's name, plus a star when
 * the player has a score there. A press released without dragging asks the parent
 * LeaderboardScreen to switch to that region, while drags are passed on to the parent scroll list.
 */
using UnityEngine;

class RegionButton : MonoBehaviour
{
    LeaderboardScreen m_learderboardScreen;
    UIScrollableList m_list;
    RegionData m_region;
    UILabel m_nameLabel;
    GameObject m_star;
    bool m_isPlayerInRegion;
    bool m_isBeingDragged;

    void Awake()
    {
        m_nameLabel = gameObject.GetComponentInChildren<UILabel>();
        m_star = GameObjectUtils.FindChildGameObject(transform, "Star");
    }

    void Start()
    {
        m_learderboardScreen = GameObjectUtils.FindComponentInParents( transform, typeof(LeaderboardScreen) ) as LeaderboardScreen;
        m_list = GameObjectUtils.FindComponentInParents( transform, typeof(UIScrollableList) ) as UIScrollableList;
    }

    void OnEnable()
    {
        // Re-applies the star state each time the button is enabled, using the value stored by
        // SetRegion.
        m_star.SetActiveRecursively( m_isPlayerInRegion );
    }

    public void SetRegion( RegionData region, bool playerHasScoreInRegion )
    {
        m_region          = region;
        m_nameLabel.text  = region.m_name;
        m_isPlayerInRegion = playerHasScoreInRegion;
        m_star.SetActiveRecursively( m_isPlayerInRegion );
    }

    /// <summary>
    /// Pressing down clears the drag flag. Release selects the region only if no drag happened
    /// since that press.
    /// </summary>
    void OnPress(bool down)
    {
        if (down)
        {
            m_isBeingDragged = false;
        }
        else if (false == m_isBeingDragged)
        {
            m_learderboardScreen.SetCurrentRegion(m_region);
        }
    }

    void OnDrag(Vector2 delta)
    {
        m_isBeingDragged = true;
        // Forwards the delta so the list scrolls even when the drag starts on a button, and the
        // flag set above keeps the release from selecting.
        m_list.OnDrag(delta);
    }

}
