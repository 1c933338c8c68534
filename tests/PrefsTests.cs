/*
 * Checks the pref types directly: storage through PlayerPrefs, each merge rule, upload requests
 * and the save string. A value is read back by building a new pref on the same key, which shows
 * what was stored rather than what the object holds. PlayerPrefs keeps values for the whole
 * process, so each test uses its own keys.
 */
using System;
using System.Collections.Generic;
using Xunit;

// The scripts keep static state (the prefs, SaveCentral, the engine stand-in), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PrefsTests
{
	/// <summary>A pref whose stored value is its default, as after Erase and Save.</summary>
	static PrefInt Stored(string key, Pref.MergeType merge, int value)
	{
		// SetValue writes through without Save: a new PrefInt on the key reads 7 at once.
		PrefInt pref = new PrefInt(key, merge, 0);
		pref.Erase();
		pref.Save();
		pref.SetValue(value);
		return pref;
	}

	[Fact]
	public void SavesAndReadsTypedValues()
	{
		Stored("typed_int", Pref.MergeType.Greater, 7);
		Assert.Equal(7, new PrefInt("typed_int", Pref.MergeType.Greater, 0).content);

		PrefLong date = new PrefLong("typed_long", Pref.MergeType.Greater, -1);
		date.Erase();
		date.Save();
		// With true SetValue defers: a new pref still reads -1 until Save, and the stored dirty
		// flag then reads true.
		date.SetValue(5000000000L, true);
		Assert.Equal(-1, new PrefLong("typed_long", Pref.MergeType.Greater, -1).content);
		date.Save();
		Assert.Equal(5000000000L, new PrefLong("typed_long", Pref.MergeType.Greater, -1).content);
		Assert.True(new PrefLong("typed_long", Pref.MergeType.Greater, -1).GetDirty());

		date.Erase();
		date.Save();
		Assert.Equal(-1, new PrefLong("typed_long", Pref.MergeType.Greater, -1).content);
	}

	[Fact]
	public void EraseAndSaveClearIncrementalBase()
	{
		PrefInt coins = new PrefInt("erase_coins", Pref.MergeType.Incremental, 0);
		// Merge with true sets the server base 100; SetValue 107 leaves a local delta of 7. Erase
		// and Save clear both, so 0 is read back.
		coins.Merge(100L, true);
		coins.SetValue(107);
		coins.Erase();
		coins.Save();
		Assert.Equal(0, new PrefInt("erase_coins", Pref.MergeType.Incremental, 0).content);
	}

	[Fact]
	public void FloatPrefKeepsItsStoredDirtyFlag()
	{
		PrefFloat deferred = new PrefFloat("dirty_speed", Pref.MergeType.Greater, 0);
		deferred.SetValue(1.5f, true);
		Assert.True(deferred.GetDirty());
		deferred.Save();

		// Merging a server value equal to the local 1.5 clears the dirty flag that was stored.
		new PrefFloat("dirty_speed", Pref.MergeType.Greater, 0).Merge(1.5);
		Assert.False(new PrefFloat("dirty_speed", Pref.MergeType.Greater, 0).GetDirty());
	}

	[Fact]
	public void MergesServerValueByItsRule()
	{
		PrefInt greater = Stored("rule_greater", Pref.MergeType.Greater, 3);
		// Greater takes 5 over 3, returns the difference 2 as cost, and is not dirty since it
		// matches the server.
		Assert.Equal(2, greater.Merge(5L));
		Assert.Equal(5, greater.content);
		Assert.False(greater.GetDirty());

		PrefInt lower = Stored("rule_lower", Pref.MergeType.Lower, 3);
		// Lower keeps 3 and stays dirty, so the local value still has to go up.
		lower.Merge(5);
		Assert.Equal(3, lower.content);
		Assert.True(lower.GetDirty());

		PrefInt local = Stored("rule_local", Pref.MergeType.Local, 3);
		local.Merge(5L);
		Assert.Equal(3, local.content);
		// Local keeps the local value, but a key never stored takes the server's 5.
		PrefInt unset = new PrefInt("rule_local_" + Guid.NewGuid(), Pref.MergeType.Local, 0);
		unset.Merge(5L);
		Assert.Equal(5, unset.content);

		PrefInt server = Stored("rule_server", Pref.MergeType.Server, 3);
		server.Merge(1L);
		Assert.Equal(1, server.content);

		// Merge with true forces the server's 1 past the Greater rule, not dirty.
		greater.Merge(1L, true);
		Assert.Equal(1, greater.content);
		Assert.False(greater.GetDirty());
	}

	[Fact]
	public void BuildsUploadRequestAndSaveString()
	{
		PrefIntArray quests = new PrefIntArray("upload_quests", Pref.MergeType.Greater, 0, 2);
		quests.Erase();
		quests.Save();
		quests.prefs[0].SetValue(5);
		Dictionary<string, object> updater = new Dictionary<string, object>();
		quests.UploadReq(updater, "p/");
		Assert.Equal(new Dictionary<string, object> { { "p/upload_quests/upload_quests_0", 5 } }, updater);
		// Save string: key, element count, then each element key and value, every item ended by a
		// newline.
		Assert.Equal("upload_quests\n2\nupload_quests_0\n5\nupload_quests_1\n0\n", quests.ToSaveString());

		PrefString name = new PrefString("upload_name", Pref.MergeType.Greater, "");
		name.SetValue("two\nlines");
		// A newline inside a value is URL-escaped to %0A, so each value stays on one line.
		Assert.Equal("upload_name\ntwo%0Alines\n", name.ToSaveString());

		PrefInt coins = new PrefInt("upload_coins", Pref.MergeType.Incremental, 0);
		coins.Merge(100L, true);
		coins.SetValue(107);
		// Uploaded folds the delta of 7 into the base: 107 is read back.
		coins.Uploaded();
		Assert.Equal(107, new PrefInt("upload_coins", Pref.MergeType.Incremental, 0).content);
		// The delta itself is stored as 0 once folded into the base.
		Assert.Equal(0, new PrefInt("upload_coins", Pref.MergeType.Greater, 0).content);
	}

	/// <summary>
	/// Two negatives keep the lower and two positives the higher; a positive local beats a negative
	/// remote; a negative local yields to a positive remote; local 0 stays 0; remote 0 leaves local
	/// 3.
	/// </summary>
	[Theory]
	[InlineData(-3, -5, -5)]
	[InlineData(3, 5, 5)]
	[InlineData(3, -5, 3)]
	[InlineData(-3, 5, 5)]
	[InlineData(0, 5, 0)]
	[InlineData(3, 0, 3)]
	public void SpecialUnlockMergesBySign(int local, int remote, int expected)
	{
		Stored("special", Pref.MergeType.SpecialUnlock, local).Merge(remote);
		Assert.Equal(expected, new PrefInt("special", Pref.MergeType.SpecialUnlock, 0).content);
	}

	/// <summary>
	/// Base 100 plus delta 7 gives 107 before the server reports 200. Saves ahead of the server (2
	/// over 1) keep 107; equal counts apply the delta to the new base: 200 + 7 = 207. Both cases
	/// stay dirty.
	/// </summary>
	[Theory]
	[InlineData(2, 1, 107)]
	[InlineData(1, 1, 207)]
	public void IncrementalMergeTakesServerBaseUnlessSaveCountIsAhead(int saveCount, int saveCountServer, int expected)
	{
		SaveCentral.saveCount.SetValue(saveCount);
		SaveCentral.saveCountServer.SetValue(saveCountServer);
		PrefInt coins = new PrefInt("incremental", Pref.MergeType.Incremental, 0);
		coins.Merge(100L, true);
		coins.SetValue(107);

		coins.Merge(200L);
		Assert.Equal(expected, coins.content);
		Assert.Equal(expected, new PrefInt("incremental", Pref.MergeType.Incremental, 0).content);
		Assert.True(coins.GetDirty());
	}

	[Fact]
	public void ArrayMergeMarksMissingElementDirty()
	{
		PrefIntArray quests = new PrefIntArray("merge_quests", Pref.MergeType.Greater, 0, 3);
		quests.Erase();
		quests.Save();

		// Elements 0 and 2 take 4 and 1 from the server at a cost of 6; element 1, absent from the
		// dictionary, keeps 0 and is marked dirty so it goes up.
		int cost = quests.Merge(new Dictionary<string, object> { { "merge_quests_0", 4L }, { "merge_quests_2", 1L } });
		Assert.Equal(6, cost);
		Assert.Equal(new[] { 4, 0, 1 }, Array.ConvertAll(quests.prefs, p => p.content));
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(quests.prefs, p => p.GetDirty()));
	}
}
