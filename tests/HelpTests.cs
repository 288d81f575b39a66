/*
 * Builds a scene with a help panel, a help button and several help popups, then drives HelpManager
 * through opening, stepping, closing and a one-off message. Each step is checked against the
 * panel's message, its counter, its pointer line and whether FETimeManager is enabled. The help
 * button should show only once a popup outside the tutorial is registered.
 */
using UnityEngine;
using Xunit;

public class HelpTests : SceneTest
{
	// Popups register as they are enabled, so the group is set while the object is inactive.
	static HelpPopup Popup(string group, string text, Vector3 position)
	{
		GameObject go = Add(text);
		go.transform.position = position;
		go.active = false;
		HelpPopup popup = go.AddComponent<HelpPopup>();
		popup.m_groupID = group;
		popup.m_helpText = text;
		// Enabling the object again is what registers the popup, so its group and text must
		// already be set by this point.
		go.active = true;
		return popup;
	}

	[Fact]
	public void HelpStepsThroughTheOnScreenGroupsWithTimePausedAndShowsOneOffMessages()
	{
		Add<Camera>("Camera");
		Add<TimeData>("Time");
		FETimeManager time = Add<FETimeManager>("TimeManager");
		GameStateDataController state = Add<GameStateDataController>("GameState");
		HelpButton button = Add<HelpButton>("HelpButton");
		GameObject help = Add("Help");
		help.AddComponent<UIPanel>();
		Add<BoxCollider>("Collision", help);
		LineRenderer line = Add<LineRenderer>("Line", help);
		UILabel message = Add<UILabel>("MessageLabel", help);
		UILabel counter = Add<UILabel>("Label", Add("YesButton", help));
		GameObject close = Add("NoButton", help);
		GameObject anchors = Add("LineAnchors", help);
		Add("Left", anchors).transform.position = new Vector3(-5, 0, 10);
		Add("Right", anchors).transform.position = new Vector3(5, 0, 10);
		HelpManager manager = help.AddComponent<HelpManager>();
		// Before any popup exists, the panel starts hidden and so does the help button.
		Assert.False(help.active);
		Assert.False(button.gameObject.active);

		state.m_tutorial = true;
		// A popup added while the tutorial flag is set must not bring up the help button.
		Popup("A", "In the tutorial", new Vector3(0, 0, 10));
		Assert.False(button.gameObject.active);
		state.m_tutorial = false;
		Popup("A", "Near the middle", new Vector3(-1, 0.5f, 10));
		HelpPopup far = Popup("A", "Far from the middle", new Vector3(3, -2, 10));
		Popup("B", "Another group", new Vector3(1, 1, 10));
		// The empty-group popup at x = 100 is off screen, so the counter below counts only groups
		// A and B.
		Popup("", "Off screen", new Vector3(100, 0, 10));
		Assert.True(button.gameObject.active);

		manager.Open();
		Assert.False(time.enabled);
		Assert.True(manager.IsOpen());
		// Group A holds two popups, and the one at (3, -2) is the one expected to be shown.
		Assert.Equal("Far from the middle", message.text);
		Assert.Equal("1/2", counter.text);
		// The line runs from the Right anchor at (5, 0, 10) to the popup. The one-off message at x
		// = -4 further down starts from the Left anchor instead.
		Assert.Equal(new[] { new Vector3(5, 0, 10), far.transform.position }, line.positions);
		manager.Next();
		Assert.Equal("Another group", message.text);
		Assert.Equal("2/2", counter.text);
		// Stepping past 2/2 wraps back to the first group.
		manager.Next();
		Assert.Equal("Far from the middle", message.text);
		manager.Close();
		Assert.True(time.enabled);
		Assert.False(manager.IsOpen());
		Assert.False(help.active);

		// Time paused before help opened stays paused after it closes.
		time.enabled = false;
		manager.Open();
		manager.Close();
		Assert.False(time.enabled);

		// With every popup disabled, the button hides and Open leaves help closed and time
		// running.
		foreach (HelpPopup popup in Object.FindObjectsOfType(typeof(HelpPopup)))
			popup.gameObject.active = false;
		Assert.False(button.gameObject.active);
		time.enabled = true;
		manager.Open();
		Assert.False(manager.IsOpen());
		Assert.True(time.enabled);

		// A one-off message opens the panel without the close button or the counter.
		manager.ShowOneOffMessage("Tap a city", new Vector3(-4, 1, 10));
		Assert.Equal("Tap a city", message.text);
		Assert.True(manager.IsOpen());
		Assert.False(close.active);
		Assert.False(counter.gameObject.active);
		Assert.Equal(new[] { new Vector3(-5, 0, 10), new Vector3(-4, 1, 10) }, line.positions);
	}
}
