/*
 * Checks that profile data, tweak files and time state survive a restart, and that the countdown,
 * the time-acceleration bar, SecureLong and MemoryManager behave as expected. Each test builds a
 * scene with Add, steps frames so components start, and usually calls Restart before asserting.
 * That way the asserts see only what was written under m_dataPath. A test has to save, or send the
 * pause message, before Restart, or the reload finds only defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProfileAndTimeTests : SceneTest
{
	/// <summary>
	/// Counts doomsday signals. SigslotController finds the slot by the method name passed to
	/// RegisterSlot, so OnDoomsday must keep that name.
	/// </summary>
	class Slots
	{
		public int m_doomsdays;
		void OnDoomsday() { m_doomsdays++; }
	}

	/// <summary>The player starts again over the same data folder.</summary>
	void Restart()
	{
		// Components must be added again after this; only files under m_dataPath carry over, which
		// is what the asserts after each Restart depend on.
		Engine.Reset(m_dataPath);
	}

	[Fact]
	public void DifficultyCurvesComeBackFromTheTweaksAndAMissingCurveKeepsItsValue()
	{
		Add<ProfileManager>("Profile");
		DifficultySettings settings = Add<DifficultySettings>("Difficulty");
		settings.m_playerDamageFactor.m_maxY = 3f;
		settings.m_playerDamageFactor.m_points = new[] { 0f, 0.2f, 1f };
		// The first frame starts the components, and that writes Tweaks.txt, as the next assert
		// shows.
		Frames(1);
		string tweaks = Path.Combine(m_dataPath, "Tweaks.txt");
		Assert.Contains("DifficultySettings/m_playerDamageFactor/m_maxY=3", File.ReadAllLines(tweaks));
		// Drops every zombie-damage curve line, so on reload that curve has no tweak entry and
		// keeps the 5 set below.
		File.WriteAllLines(tweaks, File.ReadAllLines(tweaks).Where(l => !l.StartsWith("DifficultySettings/m_zombieDamageFactor/")));

		Restart();
		Add<ProfileManager>("Profile");
		settings = Add<DifficultySettings>("Difficulty");
		settings.m_zombieDamageFactor.m_maxY = 5f;
		Frames(1);
		// 0.3 fits three points spread evenly over 0..1: 0.25 lies halfway between 0 and 0.2,
		// giving 0.1, and 0.1 times maxY 3 is 0.3.
		Assert.Equal(0.3f, settings.m_playerDamageFactor.Evaluate(0.25f), 4);
		// An input past the end gives the last point times maxY, 1 × 3.
		Assert.Equal(3f, settings.m_playerDamageFactor.Evaluate(2f), 4);
		Assert.Equal(5f, settings.m_zombieDamageFactor.m_maxY);
	}

	[Fact]
	public void PreferencesAndLocationComeBackWithTheProfileAndResetToDefaults()
	{
		ProfileManager profile = Add<ProfileManager>("Profile");
		PlayerPreferences prefs = Add<PlayerPreferences>("Prefs");
		PlayerLocationData location = Add<PlayerLocationData>("Location");
		prefs.m_musicVolume = 0.2f;
		location.SetCampaignLocation(1f, 2f, "Nowhere");
		location.SetLeaderboardLocation(3f, 4f, "Nowhere");
		// Values set before the first frame are replaced when the components start, so the music
		// volume is back to 1 and both locations are empty.
		Frames(1);
		Assert.Equal(1f, prefs.m_musicVolume);
		Assert.Equal("", location.GetCampaignLocationName());
		Assert.False(location.IsLeaderboardValid());

		prefs.m_sfxVolume = 0.4f;
		prefs.m_playerCameraZoomScale = 0.9f;
		location.SetCampaignLocation(-1.5f, 53.8f, "Leeds");
		location.SetLeaderboardLocation(-1.1f, 54f, "York");
		string name = profile.GetPlayerName();
		// Without this save, the restart would load defaults instead of these values.
		profile.Save();

		Restart();
		Add<ProfileManager>("Profile");
		prefs = Add<PlayerPreferences>("Prefs");
		location = Add<PlayerLocationData>("Location");
		Frames(1);
		Assert.StartsWith("Player", name);
		Assert.Equal(name, ProfileManager.Instance().GetPlayerName());
		Assert.Equal(0.4f, prefs.m_sfxVolume);
		Assert.Equal(0.9f, prefs.m_playerCameraZoomScale);
		Assert.Equal("Leeds", location.GetCampaignLocationName());
		Assert.Equal(53.8f, location.GetCampaignLat());
		Assert.True(location.IsLeaderboardValid());
		Assert.Equal("York", location.GetLeaderboardLocationName());
		Assert.Equal(-1.1f, location.GetLeaderboardLong());
		// Invalidating the leaderboard location also clears its name.
		location.SetLeaderboardLocationInvalid();
		Assert.False(location.IsLeaderboardValid());
		Assert.Equal("", location.GetLeaderboardLocationName());
	}

	[Fact]
	public void DoomsdayCountsDownWithTheTimeManagersScaledTimeAndSignalsOnce()
	{
		TimeData time = Add<TimeData>("Time");
		FETimeManager manager = Add<FETimeManager>("TimeManager");
		Slots slots = new Slots();
		SigslotController.RegisterSlot(slots, "OnDoomsday");
		// The remaining time is given in seconds: 0.001 here becomes 3.6, since 0.001 × 3600 =
		// 3.6.
		time.SetDoomsdayTime(0.001f);
		time.m_baseTimeScale = 2f;
		manager.enabled = false;
		// With the manager disabled, three 1-second frames take nothing off the countdown.
		Frames(3, 1f);
		Assert.Equal(3.6f, time.GetTimeRemaining(), 3);

		manager.enabled = true;
		Frames(1, 1f);
		// One 1-second frame at base scale 2 takes 2 seconds off: 3.6 − 2 = 1.6.
		Assert.Equal(1.6f, time.GetTimeRemaining(), 3);
		Assert.Equal(0, slots.m_doomsdays);
		Frames(3, 1f);
		// The countdown runs out during the first of these frames, yet the slot is called once,
		// not once per frame.
		Assert.Equal(1, slots.m_doomsdays);
		SigslotController.UnRegisterSlot(slots, "OnDoomsday");
	}

	[Fact]
	public void AccelerationDrainsTheBarToLockedAndItRefillsByQuartersOnFocus()
	{
		TimeData time = Add<TimeData>("Time");
		Add<FETimeManager>("TimeManager");
		Add<NotificationManager>("Notifications");
		time.SetDoomsdayTime(1000f);
		time.m_hoursToRefill = new[] { 0f, 0f, 100f, 100f };
		time.StartTimeAcceleration();
		Assert.Equal(900f, time.GetTimeScale());
		time.StartUberAcceleration();
		Frames(1, 1f);
		Assert.Equal(3600f, time.GetTimeScale());
		time.StopUberAcceleration();
		// Stopping uber acceleration leaves 1800, not the 900 seen before it started.
		Assert.Equal(1800f, time.GetTimeScale());
		float before = time.GetAvailableTimeAcceleration();
		Frames(1, 1f);
		// Each real second drains the scale divided by 86400 from the bar, here 1800/86400 ≈
		// 0.0208.
		Assert.Equal(before - 1800f / 86400f, time.GetAvailableTimeAcceleration(), 5);

		// Uses 10-second frames and stops early once the bar locks; after locking, the scale falls
		// back to 1.
		for (int i = 0; i < 10 && time.IsTimeAccelerationAvailable(); i++)
			Frames(1, 10f);
		Assert.False(time.IsTimeAccelerationAvailable());
		Assert.Equal(0f, time.GetAvailableTimeAcceleration());
		Assert.Equal(1f, time.GetTimeScale());

		Engine.SendToAll("OnApplicationFocus", false);
		// 360000 seconds is 100 hours, the largest entry in m_hoursToRefill.
		Assert.Contains("NotificationManager: bar full in 360000 seconds", Log);
		Engine.SendToAll("OnApplicationFocus", true);
		// Regaining focus at once restores the two quarters whose entry is 0, so the bar goes from
		// 0 to 0.5.
		Assert.Equal(0.5f, time.GetAvailableTimeAcceleration());
		Assert.Contains("NotificationManager: bar full cancelled", Log);
	}

	[Fact]
	public void TimeStateAndTweaksPersist()
	{
		ProfileManager profile = Add<ProfileManager>("Profile");
		TimeData time = Add<TimeData>("Time");
		// Set before the first frame, these are written to the tweaks, and they come back after
		// Restart.
		time.m_minutesPerSecondSpeedUp = 10f;
		time.m_hoursPerBar = 2f;
		time.m_hoursToRefill = new[] { 1f, 2f, 3f, 4f };
		Frames(1);
		time.SetDoomsdayTime(10f);
		time.StartTimeAcceleration();
		time.SendMessage("OnApplyTimeLapse", 8640f);
		profile.Save();

		Restart();
		Add<ProfileManager>("Profile");
		time = Add<TimeData>("Time");
		Frames(1);
		Assert.Equal(10f, time.m_minutesPerSecondSpeedUp);
		Assert.Equal(new[] { 1f, 2f, 3f, 4f }, time.m_hoursToRefill);
		Assert.Equal(0.9f, time.GetAvailableTimeAcceleration(), 5);
		// Ten hours is 36000 seconds; the 8640-second lapse leaves 27360.
		Assert.Equal(27360f, time.GetTimeRemaining());
		Assert.Equal(8640f, time.GetTimePassed());
		Assert.Equal(8640f, time.GetTotalStageTimePlayed());
		// With the last quarter's entry set to 0, regaining focus below refills the bar straight
		// from 0.8 to 1.
		time.m_hoursToRefill[3] = 0f;
		time.StartTimeAcceleration();
		time.SendMessage("OnApplyTimeLapse", 720f);
		Assert.Equal(0.8f, time.GetAvailableTimeAcceleration(), 5);

		// The phone puts the app away: losing focus sets the refill deadlines, the pause saves them.
		Engine.SendToAll("OnApplicationFocus", false);
		Engine.SendToAll("OnApplicationPause", true);
		Restart();
		Add<ProfileManager>("Profile");
		time = Add<TimeData>("Time");
		Frames(1);
		Assert.Equal(0.8f, time.GetAvailableTimeAcceleration(), 5);
		// 27360 − 720 = 26640.
		Assert.Equal(26640f, time.GetTimeRemaining());
		Engine.SendToAll("OnApplicationFocus", true);
		Assert.Equal(1f, time.GetAvailableTimeAcceleration());

		// A countdown that has run out stays run out when the profile comes back.
		time.SendMessage("OnApplyTimeLapse", 30000f);
		Engine.SendToAll("OnApplicationPause", true);
		Restart();
		Add<ProfileManager>("Profile");
		time = Add<TimeData>("Time");
		Frames(1);
		Slots slots = new Slots();
		SigslotController.RegisterSlot(slots, "OnDoomsday");
		time.SendMessage("OnApplyTimeLapse", 1f);
		SigslotController.UnRegisterSlot(slots, "OnDoomsday");
		// Once the profile is reloaded, a countdown that has already run out does not signal
		// again.
		Assert.Equal(0, slots.m_doomsdays);
	}

	[Fact]
	public void SecureLongKeepsItsValueMendsCorruptionAndPunishesTampering()
	{
		Add<AnalyticsTracker>("Analytics");
		Add<ProfileManager>("Profile");
		Frames(1);
		SecureLong credits = 100;
		// 10 + 100 − 5 = 105, and the increment makes 106.
		credits = 10 + credits - 5;
		credits++;
		Assert.True(credits == 106 && 106 == credits && credits != 105);
		Assert.True(credits.Equals(new SecureLong(106)));
		FieldInfo value = typeof(SecureLong).GetField("m_value", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo reverse = typeof(SecureLong).GetField("m_reverse", BindingFlags.Instance | BindingFlags.NonPublic);

		// If only m_value changes, the value still reads back as 106 and nothing is saved.
		value.SetValue(credits, 999L);
		Assert.Equal(106L, (long)credits);
		Assert.False(File.Exists(Path.Combine(m_dataPath, "Profile.txt")));

		// When both fields are changed together this way, the value is not mended: GetValue
		// returns 0, the event is logged, the profile is written and a quit is requested.
		value.SetValue(credits, 999L);
		reverse.SetValue(credits, ~999L);
		Assert.Equal(0L, credits.GetValue());
		Assert.Contains("Flurry event: Value Hacked", Log);
		Assert.True(File.Exists(Path.Combine(m_dataPath, "Profile.txt")));
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void FreeMemoryUnloadsThenCollectsOnceAndIgnoresARequestMeanwhile()
	{
		MemoryManager memory = Add<MemoryManager>("Memory");
		int collections = GC.CollectionCount(2);
		memory.FreeMemory();
		Assert.True(memory.IsFreeing());
		// A low-memory warning that arrives while freeing is under way is logged but starts no
		// second collection.
		memory.ReceivedMemoryWarning("low");
		Assert.Contains("RECEIVED LOW MEMORY WARNING", Log);
		Assert.Equal(collections, GC.CollectionCount(2));
		Frames(1);
		Assert.False(memory.IsFreeing());
		// The collection happens on the next frame, after freeing finishes.
		Assert.True(GC.CollectionCount(2) > collections);
	}
}
