/*
 * Runs the gift cycle against the prefs held by SaveCentral: FirstRun erases and saves cycles and
 * cycle_date, empties the notification list and calls Initialize, then the tests read the prefs,
 * the notifications and GiftSystem's text. Times are checked in ranges, as NowSeconds may tick
 * between calls.
 */
using System;
using UnityEngine.iOS;
using Xunit;

public class GiftTests
{
	static PrefInt Cycles { get { return SaveCentral.GetPref("cycles") as PrefInt; } }
	static PrefLong CycleDate { get { return SaveCentral.GetPref("cycle_date") as PrefLong; } }

	/// <summary>No cycle started: cycles 0 and no date, as on a first run.</summary>
	static void FirstRun()
	{
		Cycles.Erase();
		Cycles.Save();
		CycleDate.Erase();
		CycleDate.Save();
		NotificationServices.CancelAllLocalNotifications();
		GiftSystem.Initialize();
	}

	[Fact]
	public void GiftCycleRunsFromFirstRunToNextWait()
	{
		PrefIntArray quests = SaveCentral.GetPref("quests") as PrefIntArray;
		// Quest progress is set before the first run so that Collect can be seen to clear it.
		quests.prefs[1].SetValue(2);
		FirstRun();
		Assert.InRange(CycleDate.content, GiftSystem.NowSeconds() - 1, GiftSystem.NowSeconds());
		Assert.Single(NotificationServices.scheduledLocalNotifications);
		Assert.True(GiftSystem.hasReward);
		Assert.Equal("0H 01M", GiftSystem.TimeLeftText());

		GiftSystem.Collect();
		Assert.Equal(1, Cycles.content);
		Assert.All(quests.prefs, quest => Assert.Equal(0, quest.content));
		Assert.False(GiftSystem.hasReward);
		// 180 seconds left read 3 minutes plus one; a second may have passed.
		Assert.Contains(GiftSystem.TimeLeftText(), new[] { "0H 04M", "0H 03M" });
		LocalNotification notif = Assert.Single(NotificationServices.scheduledLocalNotifications);
		Assert.InRange(notif.fireDate, DateTime.Now.AddHours(6).AddSeconds(-2), DateTime.Now.AddHours(6));

		// Dating the cycle 180 seconds back ends the wait that Collect started, so the reward is
		// ready again.
		CycleDate.SetValue(GiftSystem.NowSeconds() - 180);
		Assert.True(GiftSystem.hasReward);
	}

	[Fact]
	public void GiftWaitRestartsWhenClockIsSetBack()
	{
		FirstRun();
		Cycles.SetValue(1);
		// A cycle date 1000 s ahead of now, as after the clock is set back, makes DifSeconds
		// restart the wait at 180 s and re-date cycle_date to now.
		CycleDate.SetValue(GiftSystem.NowSeconds() + 1000);
		Assert.InRange(GiftSystem.DifSeconds(), 179, 180);
		Assert.InRange(CycleDate.content, GiftSystem.NowSeconds() - 1, GiftSystem.NowSeconds());
	}
}
