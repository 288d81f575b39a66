/*
 * Runs the front-end help overlay as a single instance reached through Instance(). HelpPopup
 * components register while enabled and are grouped by group ID. Open pauses FETimeManager, marks
 * which groups have a popup inside the screen and shows the first of them; Next cycles through
 * those, and Close restores the time manager and hides everything. For each shown group, the popup
 * furthest from the screen centre is chosen, the dialog is moved to the opposite side of the
 * screen, and a line is drawn from the nearest anchor to that popup. ShowOneOffMessage reuses the
 * dialog and line for a single message without buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour
{
    /// <summary>
    /// Popups sharing a non-empty group ID share one entry and count as a single page.
    /// FlagOnScreenPopups recomputes onScreen on each Open.
    /// </summary>
    public class PopupGroup
    {
        public string id = string.Empty;
        public List<HelpPopup> popups = new List<HelpPopup>(1);
        public bool onScreen = true;
    }

    UIPanel m_panel;
    UILabel m_label;
    UILabel m_nextButtonLabel;
    GameObject m_nextButtonGO; 
    GameObject m_closeButtonGO;
    LineRenderer m_lineRenderer;
    BoxCollider m_collision;
    List<Transform> m_anchors = new List<Transform>(4);
    int m_numOnScreenPopups;
    int m_currentHelp;
    /// <summary>
    /// Holds the time manager state captured by Open and restored by Close. It starts true, so the
    /// Close at the end of Awake enables the time manager.
    /// </summary>
    bool m_timeEnabledWhenOpened = true;
    List<PopupGroup> m_popupGroups = new List<PopupGroup>(8);

    static HelpManager g_instance = null;

    void Awake()
    {
        g_instance = this;

        m_panel = gameObject.GetComponent<UIPanel>();
        m_collision = gameObject.GetComponentInChildren<BoxCollider>();
        m_lineRenderer = gameObject.GetComponentInChildren<LineRenderer>();
        // Two points: the anchor end and the popup end.
        m_lineRenderer.SetVertexCount(2);
        m_lineRenderer.useWorldSpace = true;

        GameObject label = GameObjectUtils.FindChildGameObject(transform, "MessageLabel");
        if (label)
            m_label  = label.GetComponent<UILabel>();

        GameObject button = GameObjectUtils.FindChildGameObject(transform, "YesButton");
        m_nextButtonGO  = button;

        if (button)
            m_nextButtonLabel  = button.GetComponentInChildren<UILabel>();

        m_closeButtonGO  = GameObjectUtils.FindChildGameObject(transform, "NoButton");

        // Every direct child of LineAnchors is a candidate start point for the pointer line.
        // Without that child the list stays empty.
        Transform anchorParent = transform.FindChild("LineAnchors");
        if (anchorParent)
        {
            foreach( Transform anchor in anchorParent )
            {
                m_anchors.Add( anchor );
            }
        }

        // Starts hidden and deactivated until Open or ShowOneOffMessage is called.
        Close();
    }

    public void Register( HelpPopup popup )
    {
        // Popups enabled during a tutorial are never recorded. Since registration only happens in
        // OnEnable, they stay out of help until they are enabled again.
        if (GameStateDataController.Instance().IsTutorial())
        {
            return;
        }

        // An empty group ID never joins an existing group, so each such popup gets a group of its
        // own with an empty id.
        if ( !string.IsNullOrEmpty(popup.m_groupID) )
        {
            foreach( PopupGroup group in m_popupGroups )
            {
                if ( group.id == popup.m_groupID )
                {
                    group.popups.Add( popup );
                    return;
                }
            }
        }

        PopupGroup g = new PopupGroup();
        g.id = popup.m_groupID;
        g.popups.Add( popup );
        m_popupGroups.Add( g );

        // Every registration that reaches this point turns the help icon on.
        if ( HelpButton.Instance() )
            HelpButton.Instance().SetIconEnabled( true );
    }

    public void Unregister( HelpPopup popup )
    {
        // Scans from the end so RemoveAt does not shift indices still to be visited. The loop
        // stops at the first group holding the popup.
        for( int index = m_popupGroups.Count-1; index >= 0; --index )
        {
            if ( m_popupGroups[index].popups.Contains(popup) )
            {
                m_popupGroups[index].popups.Remove(popup);
                if ( m_popupGroups[index].popups.Count == 0)
                {
                    m_popupGroups.RemoveAt(index);
                }

                // The help icon is turned off only once the last group is gone.
                if ( m_popupGroups.Count == 0 && HelpButton.Instance() )
                    HelpButton.Instance().SetIconEnabled( false );

                break;
             }
        }
    }

    public void Open()
    {
        gameObject.SetActiveRecursively(true);

        // Records whether time was running so that Close, or the check below, can restore it.
        m_timeEnabledWhenOpened = FETimeManager.Instance().enabled;
        FETimeManager.Instance().enabled = false;

        if ( m_popupGroups.Count > 0 )
        {
            // m_numOnScreenPopups counts groups, not popups: three groups with a visible popup
            // give pages 1/3 to 3/3.
            m_numOnScreenPopups = FlagOnScreenPopups();
            if ( m_numOnScreenPopups > 0)
            {
                m_currentHelp = 0;
                UpdateDialogText( m_currentHelp );
                m_panel.enabled = true;
                // The collider is enabled only when a page is actually shown.
                m_collision.enabled = true;
            }
        }

        // With nothing shown, time runs on as before.
        if ( !IsOpen() )
            FETimeManager.Instance().enabled = m_timeEnabledWhenOpened;
    }

    public void Close()
    {
        // Restores the time manager to whatever Open recorded, or to enabled after
        // ShowOneOffMessage.
        FETimeManager.Instance().enabled = m_timeEnabledWhenOpened;
        m_panel.enabled = false;
        m_lineRenderer.enabled = false;
        m_collision.enabled = false;
        gameObject.SetActiveRecursively(false);
    }

    public void ShowOneOffMessage(string message, Vector3 position)
    {
        gameObject.SetActiveRecursively(true);

        m_nextButtonGO.SetActiveRecursively(false);
        m_closeButtonGO.SetActiveRecursively(false);
        
        // This path does not pause time. Setting the flag to true makes the next Close leave the
        // time manager enabled.
        m_timeEnabledWhenOpened = true;

        MoveDialogToBestScreenPosition(position);

        Transform start = GetClosestAnchor(position);
        m_lineRenderer.SetPosition(0, start.position);
        m_lineRenderer.SetPosition(1, position);
        m_lineRenderer.enabled = true;

        m_label.text = message;
        m_panel.enabled = true;  
    }

	public void Next()
    {
        if (IsOpen())
        {
            // Advances the page within 0 to m_numOnScreenPopups - 1 through MathUtils.Wrap. It
            // relies on the on-screen flags set by the last Open rather than re-checking
            // positions.
            m_currentHelp = MathUtils.Wrap(m_currentHelp + 1, 0, m_numOnScreenPopups - 1);
            UpdateDialogText( m_currentHelp );
        }
    }

    public bool IsOpen()
    {
        return m_panel.enabled;
    }

    void UpdateDialogText(int help)
    {
        // A null group, from an index past the flagged groups, leaves the dialog as it was.
        PopupGroup group = GetOnScreenPopupGroup(help);
        if ( group != null )
        {
            HelpPopup popup = GetBestPopup( group );
            m_label.text = popup.GetText();
            MoveDialogToBestScreenPosition(popup);

            Transform start = GetClosestAnchor(popup.transform.position);
            m_lineRenderer.SetPosition(0, start.position);
            m_lineRenderer.SetPosition(1, popup.transform.position);
            m_lineRenderer.enabled = true;
            // Page counter on the next button, for example 2/3 for index 1 of three groups.
            m_nextButtonLabel.text = (help+1).ToString() + "/" + m_numOnScreenPopups;
        }
    }

    HelpPopup GetBestPopup( PopupGroup group )
    {
        float furthestAwaySquared = 0.0f;
        // Defaults to the first popup, which is returned when no popup is on screen or none lies
        // any distance from the centre.
        HelpPopup bestPopup = group.popups[0];

        // Find the popup thats furthest from the centre of the screen
        // We do this so that the line drawn between the pointer and the box can avoid the letters
        Vector3 middleOfScreen = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
        Vector3 worldMiddle = Camera.main.ScreenToWorldPoint(middleOfScreen);
        foreach (HelpPopup popup in group.popups)
        {
            if (IsOnScreen(popup))
            {
                // Squared distances give the same ordering as real distances without a square
                // root.
                float distSquared = (worldMiddle - popup.transform.position).sqrMagnitude;

                if (distSquared > furthestAwaySquared)
                {
                    furthestAwaySquared = distSquared;
                    bestPopup = popup;
                }
            }
        }

        return bestPopup;
    }

    Transform GetClosestAnchor( Vector3 pos )
    {
        // With no anchors, the manager's own transform is returned, so the line starts at the
        // dialog itself.
        Transform closest = transform;
        float closestSquared = float.MaxValue;

        foreach(Transform anchor in m_anchors)
        {
            float distSquared = (anchor.position - pos).sqrMagnitude;
            if (distSquared < closestSquared)
            {
                closest = anchor;
                closestSquared = distSquared;
            }
        }

        return closest;
    }

    /// <summary>
    /// Resets and recomputes every group's onScreen flag. A group counts once if any of its popups
    /// is inside the screen.
    /// </summary>
    int FlagOnScreenPopups()
    {
        int numVisible = 0;
        foreach( PopupGroup group in m_popupGroups )
        {
            group.onScreen = false;
            foreach( HelpPopup popup in group.popups )
            {
                if ( IsOnScreen(popup) )
                    group.onScreen = true;
            }
            if ( group.onScreen )
                ++numVisible;
        }
        return numVisible;
    }

    bool IsOnScreen(HelpPopup popup)
    {
        Vector3 pos = popup.transform.position;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);

        // Uses strict bounds, so a popup exactly on a screen edge counts as off screen.
        return screenPos.x > 0.0f && screenPos.x < Screen.width && screenPos.y > 0.0f && screenPos.y < Screen.height;
    }

    PopupGroup GetOnScreenPopupGroup(int onScreenIndex)
    {
        // Ignore the off screen labels
        foreach( PopupGroup group in m_popupGroups)
        {
            if ( group.onScreen )
            {
                // The post-decrement counts down only on flagged groups. With groups A on, B off
                // and C on, index 1 steps past A, ignores B and returns C.
                if ( onScreenIndex-- == 0)
                    return group;
            }
        }
        return null;
    }

    void MoveDialogToBestScreenPosition(HelpPopup popup)
    {
        MoveDialogToBestScreenPosition(popup.transform.position);
    }  

    void MoveDialogToBestScreenPosition(Vector3 position)
    {
        // Works in screen pixels, where the 20% and 80% marks bound the middle band of the width.
        Vector3 pos = Camera.main.WorldToScreenPoint(position);

        float minX = Screen.width * 0.2f;
        float maxX = Screen.width * 0.8f;

        Vector3 middle = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
        Vector3 target = middle;
        // A point outside the middle band gets a centred dialog; inside the band, the dialog goes
        // to the quadrant opposite the point. On a 1000x600 screen, a point at (300, 200) lies
        // between 200 and 800 and below the centre (500, 300) on both axes, so the dialog goes to
        // (700, 420).
        if ( pos.x > minX && pos.x < maxX)
        {
            if ( pos.x < middle.x && pos.y < middle.y )
                target = new Vector3(Screen.width * 0.7f, Screen.height * 0.7f);
            else if ( pos.x < middle.x && pos.y > middle.y )
                target = new Vector3(Screen.width * 0.7f, Screen.height * 0.3f);
            else if ( pos.x > middle.x && pos.y < middle.y )
                target = new Vector3(Screen.width * 0.3f, Screen.height * 0.7f);
            else
                target = new Vector3(Screen.width * 0.3f, Screen.height * 0.3f);
        }
        Vector3 worldTarget = Camera.main.ScreenToWorldPoint( target );
        // Keeps the manager's own depth, so only x and y follow the chosen screen point.
        worldTarget.z = transform.position.z;
        transform.position = worldTarget;
    }

    public static HelpManager Instance()
    {
        return g_instance;
    }
}
