/*
 * Front-end research screen. It adds a UIPanelRebuilder on Awake and rebuilds the panels when a
 * transition to the screen starts. Cancel pops the screen unless a dialog is showing. The first
 * time a transition finishes, it shows a character intro message, localised or fixed English, and
 * records that the intro has been seen.
 */
using UnityEngine;

class ResearchTreeScreen15 : MonoBehaviour
{
	UIPanelRebuilder m_panelRebuilder;

	void Awake()
	{
		m_panelRebuilder = gameObject.AddComponent<UIPanelRebuilder>();
	}

	void OnCancelClicked()
	{
		if(!DialogManager.Instance().IsShowing())
		{
			FrontEndStateController.Instance().PopScreen();
		}
	}

	void OnTransitionToScreenStarted()
	{
		m_panelRebuilder.Rebuild();
	}

	void OnTransitionToScreenFinished()
	{
		if(!PettyData.Instance().m_playerHasSeenResearchHelp)
		{
			// The flag is set before the dialog is shown, so later transitions skip the intro.
			PettyData.Instance().m_playerHasSeenResearchHelp = true;
			if(BuildSettings.UseLocalisedStrings())
			{
				DialogManager.Instance().ShowCharacter(Localization.instance.Get("TEXT_Research_Intro"), true, 5.0f);
			}
			else
			{
				DialogManager.Instance().ShowCharacter("Welcome to the research screen, where you can upgrade your weapons and buy new ones.\nUpgrading your weapons requires Research Points, which you can earn by playing missions.\nTo get started, select a primary weapon from the top row or a secondary weapon from the bottom.\n", true, 5.0f);
			}
		}
	}
}
