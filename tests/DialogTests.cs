/*
 * Tests for the dialog layer: the yes/no and character dialogs, the manager that chains them, the
 * in-app purchase confirmation, the busy overlay and the back key. Each test builds the NGUI
 * object tree that a component looks up by child name, and only then adds the component. Buttons
 * are UIButtonMessage objects, and a click is simulated by sending OnClick to them. Frames
 * advances the scene so that timed behaviour such as tickers, auto-continue and timeouts can run
 * before the next assertion.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Records the screen messages that reach a widget on a screen.
class ScreenLog : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every ScreenLog and kept between tests; a test that reads it must
	/// clear it first, after its scene is built.
	/// </summary>
	public static List<string> g_log = new List<string>();
	/// <summary>
	/// Each entry is the message name's short form plus the parent screen's name, so a log such as
	/// "away MissionScreen" shows both which message arrived and on which screen.
	/// </summary>
	void OnTransitionAwayFromScreenStarted() { g_log.Add("away " + transform.parent.name); }
	void OnTransitionAwayFromScreenFinished() { g_log.Add("gone " + transform.parent.name); }
	void OnTransitionToScreenStarted() { g_log.Add("to " + transform.parent.name); }
	void OnTransitionToScreenFinished() { g_log.Add("at " + transform.parent.name); }
	void OnScreenResumed() { g_log.Add("resumed " + transform.parent.name); }
}

/// <summary>
/// The widget factories below are internal so other test classes can reuse the same dialog layouts.
/// </summary>
public class DialogTests : SceneTest
{
	// A button as NGUI has it: a click sends the function to the dialog.
	static GameObject Button(string name, GameObject dialog, string function)
	{
		// The dialog is both the message target and the parent, so a click calls the named
		// function on the dialog itself.
		UIButtonMessage button = Add<UIButtonMessage>(name, dialog);
		button.target = dialog;
		button.functionName = function;
		// The child label is where the tests read a button's caption, through
		// GetComponentInChildren.
		Add<UILabel>("Label", button.gameObject);
		return button.gameObject;
	}

	static UILabel Label(Component dialog, string name)
	{
		return GameObjectUtils.GetChildComponent<UILabel>(dialog.transform, name);
	}

	static void Click(Component dialog, string button)
	{
		// OnClick is the message the UIButtonMessage handles, so this acts like a tap and the
		// named function runs on the dialog at once, without waiting a frame.
		GameObjectUtils.FindChildGameObject(dialog.transform, button).SendMessage("OnClick");
	}

	internal static YesNoDialog AddYesNo(GameObject parent)
	{
		// The children are added before the YesNoDialog component, because the component looks up
		// MessageLabel, InfectionLevel, YesButton and NoButton by name.
		GameObject go = Add("YesNoDialog", parent);
		Add<UILabel>("MessageLabel", go);
		// The slider sits under an InfectionLevel object, and the test toggles and reads that
		// object as the bar.
		Add<UISlider>("Bar", Add("InfectionLevel", go));
		Button("YesButton", go, "OnYesClicked");
		Button("NoButton", go, "OnNoClicked");
		return go.AddComponent<YesNoDialog>();
	}

	internal static CharacterDialog AddCharacter(GameObject parent)
	{
		GameObject go = Add("CharacterDialog", parent);
		Add<UILabel>("MessageLabel", go);
		Button("ContinueButton", go, "OnContinueClicked");
		Button("GotoButton", go, "OnGotoClicked");
		// The Background is a full-size button whose message fast-forwards the ticker or, once the
		// text is complete, closes the dialog.
		Button("Background", go, "OnFastForward");
		return go.AddComponent<CharacterDialog>();
	}

	static DialogManager AddDialogManager()
	{
		// Both dialogs are children of the manager, and it is added last so it finds them already
		// in place.
		GameObject go = Add("DialogManager");
		AddYesNo(go);
		AddCharacter(go);
		return go.AddComponent<DialogManager>();
	}

	[Fact]
	public void DialogManagerKeepsAChainedContinueUpAndQuitsOnYes()
	{
		DialogManager manager = AddDialogManager();
		// The inactive children are included (true), since a dialog may be hidden when it is
		// looked up.
		CharacterDialog character = manager.GetComponentsInChildren<CharacterDialog>(true)[0];
		YesNoDialog yesNo = manager.GetComponentsInChildren<YesNoDialog>(true)[0];
		Assert.False(manager.IsShowing());

		// The callback counts its calls and shows one more continue dialog from inside itself,
		// until the count reaches 2.
		int shown = 0;
		ContinueCallback next = null;
		// next is declared before it is assigned so that the delegate can pass itself back to
		// ShowContinue.
		next = delegate
		{
			if (++shown < 2)
				manager.ShowContinue("Message " + shown, "Continue", next);
		};
		manager.ShowContinue("Message 0", "Next", next);
		Assert.True(manager.IsShowing());
		// The caption given to ShowContinue ends up on the GotoButton's label, not on the
		// ContinueButton.
		Assert.Equal("Next", GameObjectUtils.FindChildGameObject(character.transform, "GotoButton").GetComponentInChildren<UILabel>().text);
		// The first click runs next with shown going from 0 to 1, which queues "Message 1" inside
		// the callback.
		Click(character, "GotoButton");
		Frames(1);
		Assert.Equal("Message 1", Label(character, "MessageLabel").text);
		// The character dialog is expected to stay active across the chained hand-off.
		Assert.True(character.gameObject.active);
		Click(character, "GotoButton");
		Frames(1);
		// The second click takes shown to 2, so no further dialog is queued and the manager
		// reports nothing showing.
		Assert.Equal(2, shown);
		Assert.False(manager.IsShowing());

		// The quit confirmation reuses the yes/no dialog and fills in its fixed question.
		manager.ShowConfirmQuitDialog();
		Assert.Equal("Are you sure you want to quit?", Label(yesNo, "MessageLabel").text);
		// No dismisses the dialog without setting Engine.QuitRequested.
		Click(yesNo, "NoButton");
		Assert.False(Engine.QuitRequested);
		manager.ShowConfirmQuitDialog();
		// CloseAll hides an open confirmation without answering it.
		manager.CloseAll();
		Assert.False(manager.IsShowing());
		manager.ShowConfirmQuitDialog();
		Click(yesNo, "YesButton");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void YesNoDialogShowsTheBarOnlyForALevelAndAnswersThenHides()
	{
		// A null parent makes the dialog a root object.
		YesNoDialog dialog = AddYesNo(null);
		GameObject bar = GameObjectUtils.FindChildGameObject(dialog.transform, "InfectionLevel");
		List<bool> answers = new List<bool>();

		// 0.4 is a level in the slider's range, so the bar is shown with that value; answers.Add
		// receives true for Yes and false for No.
		dialog.Init("Replace the helicopter?", "Yes", "No", 0.4f, answers.Add);
		Assert.Equal("Replace the helicopter?", Label(dialog, "MessageLabel").text);
		Assert.True(bar.active);
		Assert.Equal(0.4f, bar.GetComponentInChildren<UISlider>().sliderValue);
		Click(dialog, "YesButton");
		Assert.Equal(new[] { true }, answers);
		Assert.False(dialog.gameObject.active);

		// Answering deactivates the dialog, so it is re-enabled before being reused.
		dialog.gameObject.SetActiveRecursively(true);
		// A negative level hides the bar.
		dialog.Init("Quit?", "Yes", "No", -1.0f, answers.Add);
		Assert.False(bar.active);
		Click(dialog, "NoButton");
		Assert.Equal(new[] { true, false }, answers);
		Assert.False(dialog.gameObject.active);
	}

	[Fact]
	public void CharacterDialogTickerHidesTheButtonsUntilShownAndTapsSpeedUpThenClose()
	{
		CharacterDialog dialog = AddCharacter(null);
		GameObject continueButton = GameObjectUtils.FindChildGameObject(dialog.transform, "ContinueButton");
		GameObject gotoButton = GameObjectUtils.FindChildGameObject(dialog.transform, "GotoButton");
		string text = "Welcome to the research screen, where you can upgrade your weapons.";

		// true selects the ticker, 0 means no auto-continue, and "Go" is the goto caption.
		dialog.Init(text, true, 0.0f, "Go", delegate { });
		Frames(2);
		// After two frames only the first six characters have ticked in, and both buttons stay
		// hidden until the text is complete.
		Assert.Equal(text.Substring(0, 6), Label(dialog, "MessageLabel").text);
		Assert.False(continueButton.active);
		Assert.False(gotoButton.active);
		// A background tap during the ticker fast-forwards it, so the full text and the buttons
		// are expected within three frames.
		Click(dialog, "Background");
		Frames(3);
		Assert.Equal(text, Label(dialog, "MessageLabel").text);
		Assert.True(continueButton.active);
		Assert.True(gotoButton.active);
		Assert.Equal("Go", gotoButton.GetComponentInChildren<UILabel>().text);
		// With an auto-continue time of 0 the dialog never closes by itself, even 50 frames later.
		Frames(50);
		Assert.True(dialog.gameObject.active);
		// A background tap once the text is complete closes the dialog.
		Click(dialog, "Background");
		Assert.False(dialog.gameObject.active);

		// With auto-continue the ticker gives up its text that long after showing it all, and the
		// dialog closes a frame later.
		dialog.gameObject.SetActiveRecursively(true);
		dialog.Init("Hi", true, 1.0f, "", null);
		Frames(11);
		Assert.True(dialog.gameObject.active);
		Assert.False(gotoButton.active);
		Frames(2);
		Assert.False(dialog.gameObject.active);
	}

	[Fact]
	public void CharacterDialogPlainTextAutoContinuesAndGotoCallsBackBeforeHiding()
	{
		CharacterDialog dialog = AddCharacter(null);
		// false shows the text whole at once, without a ticker; 0.5 is the auto-continue delay.
		dialog.Init("Tower damaged", false, 0.5f, "", null);
		Assert.Equal("Tower damaged", Label(dialog, "MessageLabel").text);
		// Still up after 4 frames and gone after 6, so the close falls in between.
		Frames(4);
		Assert.True(dialog.gameObject.active);
		Frames(2);
		Assert.False(dialog.gameObject.active);

		dialog.gameObject.SetActiveRecursively(true);
		bool shownWhenCalled = false;
		// The callback records whether the dialog was still active when it ran, which proves the
		// callback comes before the hide.
		dialog.Init("A soldier can train", false, 0.0f, "Train", delegate { shownWhenCalled = dialog.gameObject.active; });
		Click(dialog, "GotoButton");
		Assert.True(shownWhenCalled);
		Assert.False(dialog.gameObject.active);
	}

	[Fact]
	public void ConfirmIAPDialogShowsTheMessageAndMovesBackWhenEnabled()
	{
		GameObject go = Add("ConfirmIAPDialog");
		Add<UILabel>("MessageLabel", go);
		// The position is set off the expected spot before the component is added, so the next
		// assertion shows the component moving it.
		go.transform.localPosition = new Vector3(5, 0, 0);
		ConfirmIAPDialog dialog = go.AddComponent<ConfirmIAPDialog>();
		// Adding (and enabling) the dialog puts it at z = -150, in front of the rest of the UI.
		Assert.Equal(new Vector3(0, 0, -150), go.transform.localPosition);

		dialog.Init("Content unlocked");
		Assert.Equal("Content unlocked", Label(dialog, "MessageLabel").text);
		// It is moved away again, and the deactivate/activate cycle must put it back at -150 once
		// more.
		go.transform.localPosition = Vector3.zero;
		go.SetActiveRecursively(false);
		go.SetActiveRecursively(true);
		Assert.Equal(new Vector3(0, 0, -150), go.transform.localPosition);
	}

	[Fact]
	public void BusyDialogShowsTheWidgetUntilEndedOrTimedOut()
	{
		// The container holds one instance of m_widgetPrefab as its only child while busy.
		BusyDialog busy = Add<BusyDialog>("BusyDialogs");
		busy.m_widgetPrefab = Engine.NewAsset("BusyWidget");
		// The prefab's UILabel is named BusyDialog and carries a Spinner child;
		// IAPTransactionSuccess is a sibling that marks a successful result.
		Add("Spinner", Add<UILabel>("BusyDialog", busy.m_widgetPrefab).gameObject);
		Add("IAPTransactionSuccess", busy.m_widgetPrefab);

		// Starting adds one BusyWidget child with the message and the success marker hidden.
		busy.StartBeingBusy("Please wait...");
		Transform widget = busy.transform.GetChild(0);
		Assert.Equal("BusyWidget", widget.name);
		Assert.Equal("Please wait...", Label(busy, "BusyDialog").text);
		Assert.False(GameObjectUtils.FindChildGameObject(widget, "IAPTransactionSuccess").active);
		// Twenty-nine frames of one second each leave the widget in place, and the thirtieth
		// removes it, so an unended overlay times out after 30 seconds.
		Frames(29, 1.0f);
		Assert.Equal(1, busy.transform.childCount);
		Frames(1, 1.0f);
		Assert.Equal(0, busy.transform.childCount);

		busy.StartBeingBusy("Please wait...");
		widget = busy.transform.GetChild(0);
		// Ending with success keeps the widget, shows the new text, hides the BusyDialog object
		// and shows the success marker.
		busy.EndBeingBusy("Transaction successful", true);
		Assert.Equal("Transaction successful", Label(busy, "BusyDialog").text);
		Assert.False(GameObjectUtils.FindChildGameObject(widget, "BusyDialog").active);
		Assert.True(GameObjectUtils.FindChildGameObject(widget, "IAPTransactionSuccess").active);
		// The result stays for 19 default frames and is gone after 21.
		Frames(19);
		Assert.Equal(1, busy.transform.childCount);
		Frames(2);
		Assert.Equal(0, busy.transform.childCount);

		// Ending with no text and no success removes the widget within a frame.
		busy.StartBeingBusy("Please wait...");
		busy.EndBeingBusy(null, false);
		Frames(1);
		Assert.Equal(0, busy.transform.childCount);
		// Twenty seconds pass before the restart, so the next 20 seconds would only pass the
		// 30-second limit if the timer carried over from the earlier run; one child still
		// remaining shows that it restarts.
		Frames(20, 1.0f);
		busy.StartBeingBusy("Please wait...");
		Frames(20, 1.0f);
		Assert.Equal(1, busy.transform.childCount);

		// A new overlay replaces one still showing its result and outlasts that result's two seconds.
		busy.EndBeingBusy("Done", false);
		Frames(5);
		busy.StartBeingBusy("Again");
		Frames(1);
		Assert.Equal(1, busy.transform.childCount);
		Assert.Equal("Again", Label(busy, "BusyDialog").text);
		Frames(20);
		Assert.Equal(1, busy.transform.childCount);
	}

	static void Escape()
	{
		Engine.PressKey(KeyCode.Escape);
		Frames(1);
	}

	[Fact]
	public void BackClosesDialogsThenTheTutorialThenGoesBackOrAsksToQuit()
	{
		// The back handling touches dialogs, currency popups, the tutorial, game state and the
		// screen controller, so all of them are built before BackController.
		DialogManager dialogs = AddDialogManager();
		// The popup is left active, so the first Escape can be shown to close it together with the
		// dialog.
		GameObject popup = Add("CreditsPopup", Add<GameCurrencyController>("Currency").gameObject);
		MetaGameTutorialWidget tutorial = Add<MetaGameTutorialWidget>("Tutorial");
		GameStateDataController state = Add<GameStateDataController>("GameState");
		Add<TimeData>("Time").SetDoomsdayTime(10f);
		GameObject front = Add("FrontEnd");
		foreach (string name in new[] { "MissionScreen", "LeaderboardScreen", "ResearchTreeScreen" })
		{
			GameObject screen = Add(name, front);
			Add<ScreenLog>("Widget", screen);
			// Only the mission screen starts active, so it is the current screen when
			// FrontEndStateController is added.
			screen.SetActiveRecursively(name == "MissionScreen");
		}
		FrontEndStateController screens = front.AddComponent<FrontEndStateController>();
		Add<BackController>("Back");
		// Cleared after the scene is built, so that messages sent during set-up are not counted.
		ScreenLog.g_log.Clear();
		Assert.False(tutorial.IsShowing());
		state.SendMessage("OnStartMetaGameTutorial");

		// Both a dialog and the tutorial are open here, and Escape must close the dialog (and
		// popups) before the tutorial.
		dialogs.ShowCharacter("Hello", false, 0f);
		Escape();
		Assert.False(dialogs.IsShowing());
		Assert.False(popup.active);
		Assert.True(tutorial.IsShowing());
		// The second Escape closes the tutorial.
		Escape();
		Assert.False(tutorial.IsShowing());

		// During a stage: quit is asked on the mission screen, the leaderboard keeps the key, and
		// other screens pop or go to the mission screen.
		state.m_stageInProgress = true;
		// On the mission screen during a stage, Escape opens the quit confirmation.
		Escape();
		Assert.True(dialogs.IsShowing());
		dialogs.CloseAll();
		// On the leaderboard Escape changes neither the screen nor the dialogs.
		screens.PushScreen("LeaderboardScreen");
		Escape();
		Assert.True(screens.IsAtScreen("LeaderboardScreen"));
		Assert.False(dialogs.IsShowing());
		// A screen reached by TransitionToNewScreen returns to the mission screen on Escape,
		// leaving the stack empty.
		screens.TransitionToNewScreen("ResearchTreeScreen");
		Escape();
		Assert.True(screens.IsAtScreen("MissionScreen"));
		Assert.Equal(0, screens.GetStackSize());
		// Same case again from the mission screen, so that the log ends with a second return to
		// it.
		screens.TransitionToNewScreen("ResearchTreeScreen");
		Escape();
		Assert.True(screens.IsAtScreen("MissionScreen"));
		Assert.False(dialogs.IsShowing());
		// The first 13 entries fix the order of the messages: each move sends the old screen away
		// and gone before the new one gets to and at, and the return to the mission screen ends
		// with resumed.
		Assert.Equal(new[] { "away MissionScreen", "gone MissionScreen", "to LeaderboardScreen", "at LeaderboardScreen",
			"away LeaderboardScreen", "gone LeaderboardScreen", "to ResearchTreeScreen", "at ResearchTreeScreen",
			"away ResearchTreeScreen", "gone ResearchTreeScreen", "to MissionScreen", "at MissionScreen", "resumed MissionScreen" }, ScreenLog.g_log.GetRange(0, 13));
		// The last entry is the arrival from the second ResearchTreeScreen round trip.
		Assert.Equal("at MissionScreen", ScreenLog.g_log[ScreenLog.g_log.Count - 1]);
		Assert.False(GameObjectUtils.FindChildGameObject(front.transform, "ResearchTreeScreen").active);

		// Outside a stage, Escape on another screen asks to quit and stays put.
		state.m_stageInProgress = false;
		screens.TransitionToNewScreen("ResearchTreeScreen");
		Escape();
		Assert.True(dialogs.IsShowing());
		Assert.True(screens.IsAtScreen("ResearchTreeScreen"));
	}
}
