/*
 * Holds back a repeating reward behind a wait that grows with each collection, using two saved
 * prefs: a collection count and the Unix time the current wait began. Initialize must run before
 * anything else to load both prefs. Collect bumps the count and restarts the wait, and the other
 * members work out the remaining time from those prefs.
 */
using UnityEngine;
using System;

public static class GiftSystem {
	/// <summary>
	/// Minutes to wait, indexed by collection count; 0 collections means no wait, and 6 or more
	/// reuse the last entry of 360.
	/// </summary>
	private static readonly int[] waitMinutes = new int[]{0, 3, 6, 30, 60, 180, 360};
	public static PrefInt cycles;
	private static PrefLong cycle_date;
	public static bool hasReward {
		get {
			return DifSeconds() <= 0;
		}
	}
	public static void Collect(){
		cycles.SetValue(cycles.content + 1);
		cycle_date.SetValue(NowSeconds());
		
		QuestControl.Clear ();

		NotifHH.CheckNotif(true);
	}
	
	public static void Initialize(){
		cycles = SaveCentral.GetPref("cycles") as PrefInt;
		cycle_date = SaveCentral.GetPref("cycle_date") as PrefLong;
		// A negative saved time is taken as never started, so the first wait begins now.
		if(cycle_date.content < 0){
			cycle_date.SetValue(NowSeconds());
			NotifHH.CheckNotif(true);
		}
	}
	
	private static int[] DifTime(){
		int timeLeft = DifSeconds();
		int[] parts = new int[3];
		parts[0] = (timeLeft) % 60;
		parts[1] = ((timeLeft) / 60) % 60;
		parts[2] = (timeLeft) / 3600;
		return parts;
	}
	
	public static string TimeLeftText(){
		int[] timeLeft = DifTime();
		// Minutes are shown plus one, so 125 s splits into 5, 2, 0 and reads "0H 03M".
		return timeLeft[2].ToString("0") + "H " + (timeLeft[1] + 1).ToString ("00") + "M";
	}
	
	public static int DifSeconds(){
		// A clock reading earlier than the saved start pulls the start to now, which restarts the
		// wait.
		if(NowSeconds() < cycle_date.content) {
			cycle_date.SetValue(NowSeconds());
		}
		int seconds = waitMinutes[Mathf.Clamp(cycles.content, 0, waitMinutes.Length - 1)] * 60 - (int)(NowSeconds() - cycle_date.content);
		seconds = Mathf.Clamp(seconds, 0 , int.MaxValue);
		return seconds;
	}
	
	public static int DifSecondsNotif(){
		if(NowSeconds() < cycle_date.content) {
			cycle_date.SetValue(NowSeconds());
		}
		// Always uses the longest wait, whatever the count.
		int seconds = waitMinutes[waitMinutes.Length - 1] * 60 - (int)(NowSeconds() - cycle_date.content);
		seconds = Mathf.Clamp(seconds, 0 , int.MaxValue);
		return seconds;
	}
	
	public static long NowSeconds(){
		DateTime zero = new DateTime(1970,1,1,0,0,0,0);
		TimeSpan span = (DateTime.Now.ToUniversalTime() - zero);
		return (long)span.TotalSeconds;
	}
	
}
