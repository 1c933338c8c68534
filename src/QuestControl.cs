public static class QuestControl {
	/// <summary>
	/// Puts the progress of every quest back to 0.
	/// </summary>
	public static void Clear(){
		PrefIntArray quests = SaveCentral.GetPref("quests") as PrefIntArray;
		foreach(PrefInt quest in quests.prefs){
			quest.SetValue(0);
		}
	}
}
