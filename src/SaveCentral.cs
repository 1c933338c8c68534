/// <summary>
/// The registry of saved prefs. saveCount counts the saves made here, saveCountServer the count
/// the server last reported; Incremental merges compare the two.
/// </summary>
public static class SaveCentral {
	public static PrefInt saveCount = new PrefInt("save_count", Pref.MergeType.Local, 0);
	public static PrefInt saveCountServer = new PrefInt("save_count_server", Pref.MergeType.Server, 0);
	private static readonly Pref[] prefs = new Pref[]{
		new PrefInt("cycles", Pref.MergeType.Greater, 0),
		// A negative date means no gift cycle has started yet.
		new PrefLong("cycle_date", Pref.MergeType.Greater, -1),
		// Progress of the current quests.
		new PrefIntArray("quests", Pref.MergeType.Greater, 0, 3),
		saveCount,
		saveCountServer
	};
	
	public static Pref GetPref(string key){
		foreach(Pref pref in prefs){
			if(pref.key == key){
				return pref;
			}
		}
		return null;
	}
}
