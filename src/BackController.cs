/*
 * Turns each Escape key press into one back action chosen by priority. Open dialogs and the
 * currency panel are closed first, and a showing tutorial is force-closed only if neither of those
 * was open. Otherwise, during a stage with time remaining, the current front-end screen decides: a
 * quit prompt on the mission screen, nothing on the leaderboard, or one step back through the
 * screen stack. Outside that state it asks the player to confirm quitting.
 */
using UnityEngine;

//Handles going back to previous screen when android back key or windows Escape key is pressed.
public class BackController : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			bool back_handled = false;
			
			// Dialog has highest priority - close it
			if ((DialogManager.Instance () != null) && DialogManager.Instance ().IsShowing ())
			{
				DialogManager.Instance ().CloseAll ();
				back_handled = true;
			}

			// This check ignores back_handled, so a press with both a dialog and the currency
			// panel showing closes both.
			if ((GameCurrencyController.Instance () != null) && GameCurrencyController.Instance ().IsShowing ())
			{
				GameCurrencyController.Instance ().CloseAll ();
				back_handled = true;
			}

			// Tutorial has next level up priority - close and exit out of update entirely
			if (!back_handled && (MetaGameTutorialWidget.Instance () != null) && MetaGameTutorialWidget.Instance().IsShowing())
			{
				MetaGameTutorialWidget.Instance ().ForceClose ();
				back_handled = true;
			}

			if (!back_handled)
			{
				if ((FrontEndStateController.Instance() != null) && GameStateDataController.Instance().IsStageInProgress() && TimeData.Instance().GetTimeRemaining() > 0) 
				{
					if (FrontEndStateController.Instance().IsAtScreen("MissionScreen"))
					{
						DialogManager.Instance ().ShowConfirmQuitDialog ();
					}
					else if (FrontEndStateController.Instance().IsAtScreen("LeaderboardScreen"))
					{
						// Do nothing, leave this up to the widget
					}
					else 
					{
						// An empty screen stack has nothing to pop, so it falls back to
						// MissionScreen instead.
						if (FrontEndStateController.Instance().GetStackSize() > 0)
							FrontEndStateController.Instance().PopScreen();
						else
							FrontEndStateController.Instance().TransitionToNewScreen ("MissionScreen");
					}
				} 
				else if (DialogManager.Instance() != null)
				{
					DialogManager.Instance ().ShowConfirmQuitDialog ();
				}
			}
		}
	}
}
