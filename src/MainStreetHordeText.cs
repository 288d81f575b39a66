/*
 * Fills the attached UILabelTicker with an intro briefing each time the object is enabled: it
 * clears the ticker, sets the opening line, then appends four more. The player name and campaign
 * location are inserted into the text, falling back to the placeholder strings "PlayerName" and
 * "LocationName" when the needed singletons are absent. Localised strings are used when the build
 * enables them; otherwise fixed English lines are shown.
 */
using UnityEngine;

public class MainStreetHordeText : MonoBehaviour
{
	private UILabelTicker m_text;

	private void OnEnable()
	{
		m_text = gameObject.GetComponent<UILabelTicker>();
		m_text.SetText(string.Empty);
		string playerName = "PlayerName";
		if (ProfileManager.Instance() != null)
		{
			playerName = ProfileManager.Instance().GetPlayerName();
		}
		string locationName = "LocationName";
		// The location name is read from PlayerLocationData, but only when LocationController also
		// exists.
		if (LocationController.Instance() != null && PlayerLocationData.Instance() != null)
		{
			locationName = PlayerLocationData.Instance().GetCampaignLocationName();
		}
		if (BuildSettings.UseLocalisedStrings())
		{
			m_text.SetText(string.Format(Localization.instance.Get("TEXT_MainStreet_Intro_1"), playerName));
			m_text.AddText(Localization.instance.Get("TEXT_MainStreet_Intro_2"));
			m_text.AddText(string.Format(Localization.instance.Get("TEXT_MainStreet_Intro_3"), locationName));
			m_text.AddText(Localization.instance.Get("TEXT_MainStreet_Intro_4"));
			m_text.AddText(Localization.instance.Get("TEXT_MainStreet_Intro_5"));
			// Returning here keeps the English lines from being appended after the localised ones.
			return;
		}
		m_text.SetText("Welcome General \"" + playerName + "\"");
		m_text.AddText("As head of Blackhorne Industries, the world's leading Military Contractor, there is a situation that requires your immediate attention.");
		m_text.AddText("At 0430 PST yesterday, there were reports of rioting on the streets of " + locationName + ".");
		m_text.AddText("Police responded, but they were soon overwhelmed.");
		m_text.AddText("The violence they faced was incomprehensible, it was like the gates of hell had opened.");
	}
}
