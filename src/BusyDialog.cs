/*
 * Shows a busy overlay built from a prefab under this object, with a label, a spinner and a
 * success popup found by child name. StartBeingBusy replaces any current overlay and schedules a
 * 30-second auto-close. EndBeingBusy either removes the overlay at once or shows a final message
 * for two seconds first. Each coroutine keeps the widget it was started for and destroys it only
 * if it is still the current one, so an older timer cannot close a newer overlay. Instance()
 * returns null until Awake has run.
 */
using UnityEngine;
using System.Collections;

class BusyDialog : MonoBehaviour
{
	// Data
    public GameObject m_widgetPrefab;
    GameObject    m_widgetGO;
    UILabel       m_label;
    GameObject    m_busyIcon;
    GameObject    m_successPopup;
    GameObject    m_busyDialog;

    // Singleton
    static BusyDialog   g_instance = null;

    //
    void Awake()
    {
        g_instance = this;
    }

    public void StartBeingBusy(string message)
    {
        // An overlay still showing is replaced by the new one.
        if(m_widgetGO != null)
        {
            Object.Destroy(m_widgetGO);
        }

        // Create the widget
        m_widgetGO            = Object.Instantiate(m_widgetPrefab) as GameObject;
        m_widgetGO.name       = m_widgetPrefab.name;
        // The local transform is reset so the overlay sits at this object's origin with unit
        // scale, whatever the prefab held.
        m_widgetGO.transform.parent    = transform;
        m_widgetGO.transform.localPosition   = Vector3.zero;
        m_widgetGO.transform.localScale      = Vector3.one;
        m_widgetGO.transform.localRotation   = Quaternion.identity;

        // The lookups search the new widget, since a replaced one stays a child until the frame
        // ends.
        m_label = GameObjectUtils.GetChildComponent<UILabel>(m_widgetGO.transform, "BusyDialog");
        m_busyIcon = GameObjectUtils.FindChildGameObject(m_widgetGO.transform, "Spinner");
        m_busyDialog = GameObjectUtils.FindChildGameObject(m_widgetGO.transform, "BusyDialog");
        m_successPopup = GameObjectUtils.FindChildGameObject(m_widgetGO.transform, "IAPTransactionSuccess");

        // The success popup stays hidden unless ShowMessage turns it on for a successful end.
        m_successPopup.SetActiveRecursively(false);

        m_label.text = message;

        // The overlay closes itself after 30 seconds if nothing has removed or replaced it by
        // then.
        StartCoroutine(CloseAfterTimeout(m_widgetGO, 30));
    }

    public void EndBeingBusy(string message, bool success)
    {
        if(!string.IsNullOrEmpty(message))
        {
            // A non-empty message is shown for two seconds before the overlay closes. A null or
            // empty message closes it at once.
            StartCoroutine(ShowMessage(message, success)); 
        }
        else
        {
            Object.Destroy(m_widgetGO);
            m_widgetGO = null;
            m_label = null;
            m_busyIcon = null;
            m_busyDialog = null;
            m_successPopup= null;            
        }
        
    }

    IEnumerator ShowMessage(string message, bool success)
    {
        // If the overlay is already gone, for example after the timeout, nothing is shown.
        if(m_widgetGO == null)
        {
            yield break;
        }

        m_label.text = message;
        // On failure the busy dialog stays up with the message in its label. On success it is
        // swapped for the popup, and the spinner is left as it is.
        if(success)
        {
            m_busyDialog.SetActiveRecursively(false);
            m_successPopup.SetActiveRecursively(true);
        }

        GameObject widget = m_widgetGO;
        yield return new WaitForSeconds(2);

        // A newer overlay started meanwhile is left alone.
        if(m_widgetGO != widget)
        {
            yield break;
        }

        Object.Destroy(m_widgetGO);
        m_widgetGO = null;
        m_label = null;
        m_busyIcon = null;
        m_busyDialog = null;
        m_successPopup= null; 
        
        
    }

    /// <summary>
    /// Closes only the overlay it was started for, not a later one.
    /// </summary>
    IEnumerator CloseAfterTimeout(GameObject widget, float timeout)
    {
        yield return new WaitForSeconds(timeout);
        if(m_widgetGO != null && m_widgetGO == widget)
        {
            Object.Destroy(m_widgetGO);
            m_widgetGO = null;
            m_label = null;
            m_busyIcon = null;
            m_busyDialog = null;
            m_successPopup= null; 
        }
    }

    static public BusyDialog Instance()
    {
        return g_instance;
    }
}
