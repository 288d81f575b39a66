/*
 * Handles the helicopter selection screen's transition and back messages. Once the screen finishes
 * opening, it shows a one-time character message if the Littlebird is owned, and Back pops to the
 * previous screen.
 */
using UnityEngine;

class HelicopterSelectScreen : MonoBehaviour
{ 

    void Awake ()
    {

    }

    void OnTransitionToScreenStarted()
    {
    }

    void OnTransitionToScreenFinished()
    {
        if ( !PettyData.Instance().m_playerHasSeenLittlebirdHelp && EquipmentDatabase.Instance().IsOwned("Littlebird") )
        {
            // The flag is set before the message is shown, so later openings of this screen skip
            // it.
            PettyData.Instance().m_playerHasSeenLittlebirdHelp = true;

            if (BuildSettings.UseLocalisedStrings())
            {
                DialogManager.Instance().ShowCharacter(Localization.instance.Get("TEXT_Littlebird_Unlocked"), true, 0.0f);
            }
            else
            {
                DialogManager.Instance().ShowCharacter("Well done, you've unlocked the Littlebird!\nThis is a clean up helicopter.\nIf you send it to a location with residual infection, it will clean it up to prevent it reconnecting to another Pod.", true, 0.0f);
            }
        }
    }

    void OnBackClicked()
    {
        FrontEndStateController.Instance().PopScreen();
    }
} 
