using UnityEngine;
using System;

public static class GiftSystem {
	/// <summary>
	/// Wait in minutes after each collection, indexed by cycles; past the end the last entry
	/// repeats.
	/// </summary>
	private static readonly int[] rewards = new int[]{0, 3, 6, 30, 60, 180, 360};
	public static PrefInt cycles;
	private static PrefLong cycle_date;
	public static bool hasReward {
		get {
			long rest = DifSeconds();
			return rest <= 0;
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
		// A negative stored date means no cycle has started, so the wait counts from now.
		if(cycle_date.content < 0){
			cycle_date.SetValue(NowSeconds());
			NotifHH.CheckNotif(true);
		}
	}
	
	private static int[] DifTime(){
		int timeLeft = DifSeconds();
		int[] tr = new int[3];
		tr[0] = (timeLeft) % 60;
		tr[1] = ((timeLeft) / 60) % 60;
		tr[2] = (timeLeft) / 3600;
		return tr;
	}
	
	public static string TimeLeftText(){
		string tr = string.Empty;
		int[] timeLeft = DifTime();
		// Minutes are shown plus one, so 3599 seconds left reads 0H 60M.
		tr = timeLeft[2].ToString("0") + "H " + (timeLeft[1] + 1).ToString ("00") + "M";
		return tr;
	}
	
	public static int DifSeconds(){
		// A clock set backwards resets the cycle start to now, restarting the wait.
		if(NowSeconds() < cycle_date.content) {
			cycle_date.SetValue(NowSeconds());
		}
		// Result is in seconds: with cycles=2, 360 minus elapsed seconds, never below zero.
		int mins = rewards[Mathf.Clamp(cycles.content, 0, rewards.Length - 1)] * 60 - (int)(NowSeconds() - cycle_date.content);
		mins = Mathf.Clamp(mins, 0 , int.MaxValue);
		return mins;
	}
	
	public static int DifSecondsNotif(){
		if(NowSeconds() < cycle_date.content) {
			cycle_date.SetValue(NowSeconds());
		}
		// Always uses the longest wait, whatever cycles is.
		int mins = rewards[rewards.Length - 1] * 60 - (int)(NowSeconds() - cycle_date.content);
		mins = Mathf.Clamp(mins, 0 , int.MaxValue);
		return mins;
	}
	
	public static long NowSeconds(){
		DateTime zero = new DateTime(1970,1,1,0,0,0,0);
		TimeSpan span = (DateTime.Now.ToUniversalTime() - zero);
		long tr = (long)span.TotalSeconds;
		return tr;
	}
	
}
