/*
 * Marks an object as a help target. It registers with the HelpManager while enabled and
 * unregisters when disabled. Its text comes from the localized string for m_localizeTextID when
 * that ID is set and localization is available, and from m_helpText otherwise.
 */
using UnityEngine;

public class HelpPopup : MonoBehaviour
{
    public string m_helpText = string.Empty;
    public string m_localizeTextID = string.Empty;
    public string m_groupID = string.Empty;

    void OnEnable()
    {
        if ( HelpManager.Instance() )
            HelpManager.Instance().Register(this);
    }

    void OnDisable()
    {
        if (HelpManager.Instance())
            HelpManager.Instance().Unregister(this);
    }

    public string GetText()
    {
        if (!string.IsNullOrEmpty(m_localizeTextID) && Localization.instance != null)
        {
            return Localization.instance.Get(m_localizeTextID);
        }
        else
        {
            return m_helpText;
        }
    }
}
