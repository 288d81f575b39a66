/*
 * Holds a queued notice about a globe location as just an event type and a location ID, and turns
 * it into a battle-log message with an action button when Show is called. Location data is looked
 * up again at show time. Each branch first checks that its condition still holds, such as an
 * outbreak still waiting or a helicopter still present, before showing anything. Every branch uses
 * localised or fixed English text depending on BuildSettings.
 */
using System;
using UnityEngine;

[Serializable]
public class LocationEventMessage
{
    public enum eEventType
    {
        OUTBREAK_WARNING,
        SIDE_MISSION,
        PROTECTION_MISSION,
        HELICOPTER_ARRIVED,
        INVALID
    }

    /// <summary>
    /// The defaults INVALID and -1 mean an instance made with the parameterless constructor shows
    /// nothing.
    /// </summary>
    private eEventType m_type = eEventType.INVALID;

    private int m_locationID = -1;

    public LocationEventMessage(eEventType type, GlobeLocationData location)
    {
        m_type = type;
        m_locationID = location.GetID();
    }

    public LocationEventMessage()
    {
    }

    public void Show()
    {
        // Types not matched here, INVALID included, leave Show doing nothing.
        if (m_type == eEventType.OUTBREAK_WARNING)
        {
            ShowOutbreakWarning();
        }
        else if (m_type == eEventType.SIDE_MISSION)
        {
            ShowSideMission();
        }
        else if (m_type == eEventType.PROTECTION_MISSION)
        {
            ShowProtectionMission();
        }
        else if (m_type == eEventType.HELICOPTER_ARRIVED)
        {
            ShowHelicopterArrived();
        }
    }

    private void ShowOutbreakWarning()
    {
        GlobeLocationData locationData = GlobeDataController.Instance().GetLocationData(m_locationID);
        if (locationData.IsOutbreakWaiting())
        {
            if (BuildSettings.UseLocalisedStrings())
            {
                // The localised format string gets the location name as its first argument, and
                // GotoLocation runs when the action is used.
                BattleLogWidget.Instance().ShowSmallCharacterGoto(string.Format(Localization.instance.Get("TEXT_Potential_Outbreak"), locationData.GetLocationName()), Localization.instance.Get("TEXT_Action_View"), GotoLocation, true, 20f);
            }
            else
            {
                BattleLogWidget.Instance().ShowSmallCharacterGoto("Sir, our sources have alerted us to a potential Outbreak in " + locationData.GetLocationName() + ".", "View", GotoLocation, true, 20f);
            }
        }
    }

    private string GetMissionTimeString(float seconds)
    {
        // Minutes are rounded up to the next multiple of five and converted back to seconds for
        // the hours-and-minutes string, so 16.7 minutes becomes 20 while an exact 15 stays 15.
        float roundedTime = Mathf.Ceil(MathUtils.SecondsToMinutes(seconds) / 5f) * 5f;
        roundedTime = MathUtils.MinutesToSeconds(roundedTime);
        return NGUIUtils.GetNiceTimeHoursMinutes(roundedTime, "00:00");
    }

    private void ShowSideMission()
    {
        GlobeLocationData locationData = GlobeDataController.Instance().GetLocationData(m_locationID);
        if (locationData.IsSideMissionLocation())
        {
            if (BuildSettings.UseLocalisedStrings())
            {
                BattleLogWidget.Instance().ShowSmallCharacterGoto(string.Format(Localization.instance.Get("TEXT_Contract_In_Location"), locationData.GetLocationName()), Localization.instance.Get("TEXT_Action_View_Brief"), GotoLocation, true, 20f);
            }
            else
            {
                BattleLogWidget.Instance().ShowSmallCharacterGoto("There's a contract available in " + locationData.GetLocationName() + ".", "View Brief", GotoLocation, true, 20f);
            }
        }
    }

    private void ShowProtectionMission()
    {
        GlobeLocationData locationData = GlobeDataController.Instance().GetLocationData(m_locationID);
        if (locationData.IsProtectionMission())
        {
            string msg;
            // Infected locations ask for the infection to be cleared and kept clean for the time,
            // and uninfected ones for infection to be kept from the city; both formats take the
            // name, then the rounded time.
            if (locationData.IsInfected())
            {
                if (BuildSettings.UseLocalisedStrings())
                {
                    msg = string.Format(Localization.instance.Get("TEXT_Designated_Strategy_Infected"), locationData.GetLocationName(), GetMissionTimeString(locationData.GetProtectionMissionTime()));
                }
                else
                {
                    msg = locationData.GetLocationName() + " has been designated as a strategic location.\nWe need to exterminate the infection and then keep it clean for " + GetMissionTimeString(locationData.GetProtectionMissionTime()) + " hours to receive the rewards.";
                }
            }
            else if (BuildSettings.UseLocalisedStrings())
            {
                msg = string.Format(Localization.instance.Get("TEXT_Designated_Strategy_Uninfected"), locationData.GetLocationName(), GetMissionTimeString(locationData.GetProtectionMissionTime()));
            }
            else
            {
                msg = locationData.GetLocationName() + " has been designated as a strategic location.\nWe need to stop the infection from reaching the city for " + GetMissionTimeString(locationData.GetProtectionMissionTime()) + " hours.";
            }
            // The message is built first and the button label chosen separately, so every branch
            // above shares one display call.
            if (BuildSettings.UseLocalisedStrings())
            {
                BattleLogWidget.Instance().ShowSmallCharacterGoto(msg, Localization.instance.Get("TEXT_Action_View_Details"), GotoLocation, true, 20f);
            }
            else
            {
                BattleLogWidget.Instance().ShowSmallCharacterGoto(msg, "View Details", GotoLocation, true, 20f);
            }
        }
    }

    private void ShowHelicopterArrived()
    {
        GlobeLocationData locationData = GlobeDataController.Instance().GetLocationData(m_locationID);
        // An ID of -1 means no helicopter is at the location, so no message is shown.
        if (locationData.GetHelicopterID() != -1)
        {
            // The squad name comes from the helicopter whose ID is stored on the location.
            HelicopterData helicopter = HelicopterDataController.Instance().GetHelicopter(locationData.GetHelicopterID());
            if (BuildSettings.UseLocalisedStrings())
            {
                BattleLogWidget.Instance().ShowSmallCharacterGoto(string.Format(Localization.instance.Get("TEXT_Squad_Arrived_At_Location"), helicopter.GetSquadName(), locationData.GetLocationName()), Localization.instance.Get("TEXT_Action_View"), GotoLocation, true, 10f);
            }
            else
            {
                BattleLogWidget.Instance().ShowSmallCharacterGoto(helicopter.GetSquadName() + " have arrived at " + locationData.GetLocationName() + ".", "View", GotoLocation, true, 10f);
            }
        }
    }

    private void GotoLocation()
    {
        GlobeLocationData locationData = GlobeDataController.Instance().GetLocationData(m_locationID);
        GlobeController.Instance().SetTarget(locationData.GetCoords(), 0.8f, 0.1f);
        // Every event pans the globe to the location, but only contract and protection events also
        // open the mission brief.
        if (m_type == eEventType.SIDE_MISSION || m_type == eEventType.PROTECTION_MISSION)
        {
            FENarrativeDirector.Instance().ShowMissionBreif(locationData);
        }
    }
}
