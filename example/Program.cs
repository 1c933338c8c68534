// The start: Unity does not run here, so this program does the engine's part on the stand-in in
// stubs/ (sets the host's values, creates the components, runs them frame by frame) and prints
// what each script of src/ gives back.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.UI;

// The analytics calls below read these host values into their hits, as AnalyticsTests shows with
// utmp from the level name and utmsr from the resolution.
Application.loadedLevelName = "Menu";
Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
Screen.currentResolution = new Resolution { width = 1080, height = 1920 };

Console.WriteLine ("== Gift");
// PlayerPrefs starts empty in this process, so Initialize meets a first run: GiftTests shows that
// this dates a cycle now, schedules one notification and makes the reward ready.
GiftSystem.Initialize ();
Console.WriteLine ("hasReward: " + GiftSystem.hasReward + ", time left: " + GiftSystem.TimeLeftText ());
// GiftTests shows Collect taking cycles to 1, clearing quest progress and leaving one notification
// about six hours ahead.
GiftSystem.Collect ();
Console.WriteLine ("collected; cycles: " + GiftSystem.cycles.content + ", hasReward: " + GiftSystem.hasReward + ", time left: " + GiftSystem.TimeLeftText ());
foreach (LocalNotification notif in NotificationServices.scheduledLocalNotifications) {
	Console.WriteLine ("notification at " + notif.fireDate + ": " + notif.alertBody);
}

Console.WriteLine ("== Prefs");
string[] keys = { "cycles", "cycle_date", "quests" };
// Merge takes a server value under each pref's rule and returns a cost; array elements are keyed
// key_index, and quests_1 is left out here.
int cost = SaveCentral.GetPref ("cycles").Merge (0L);
cost += SaveCentral.GetPref ("quests").Merge (new Dictionary<string, object> { { "quests_0", 2L }, { "quests_2", 1L } });
Console.WriteLine ("merge cost: " + cost);
// Filled with upload paths; in PrefsTests only an element set after the last save appears, under
// prefix, key and element key.
Dictionary<string, object> updater = new Dictionary<string, object> ();
foreach (string key in keys) {
	Pref pref = SaveCentral.GetPref (key);
	pref.Save ();
	pref.UploadReq (updater, "users/player/");
	// Prints the key, then the value, or for an array the count and each element key and value,
	// one per line.
	Console.Write (pref.ToSaveString ());
}
foreach (KeyValuePair<string, object> entry in updater) {
	Console.WriteLine ("upload " + entry.Key + " = " + entry.Value);
}

Console.WriteLine ("== Analytics");
GoogleAnalyticsHelper.SendEvent ("Level", "Complete", 3);
GoogleAnalyticsHelper.LogPage ("Shop");

Console.WriteLine ("== WindTurner, 30 s");
WindTurner turner = new WindTurner ();
turner.transform.localRotation = Quaternion.Euler (new Vector3 (0, 30, 0));
// Set once and read by both components: 1500 frames of 0.02 s give 30 s here, and 250 frames give
// 5 s below.
Time.deltaTime = 0.02f;
for (int frame = 1; frame <= 1500; frame++) {
	// y is read before Update so that only frames where the turner flips are printed.
	float y = turner.transform.localRotation.eulerAngles.y;
	turner.SendMessage ("Update");
	if (turner.transform.localRotation.eulerAngles.y != y) {
		Console.WriteLine ("at " + (frame * Time.deltaTime).ToString ("0.00") + " s, y rotation: " + turner.transform.localRotation.eulerAngles.y);
	}
}

Console.WriteLine ("== WindzoneChispas, 5 s");
WindzoneChispas spark = new WindzoneChispas ();
for (int frame = 1; frame <= 250; frame++) {
	spark.SendMessage ("Update");
	// 50 frames of 0.02 s make one second, so the position is printed once per second.
	if (frame % 50 == 0) {
		Console.WriteLine ("at " + frame / 50 + " s: " + spark.transform.position);
	}
}

Console.WriteLine ("== ShareColorize");
ShareColorize share = new ShareColorize ();
share.rends = new MeshRenderer[] { new MeshRenderer (), new MeshRenderer () };
share.colors = new Color[8];
share.backColors = new Color[4];
for (int i = 0; i < 4; i++) {
	// Palette i holds red and green (i + 1) / 4 and background blue (i + 1) / 4, so all three
	// printed values should show the same quarter.
	share.colors [2 * i] = new Color ((i + 1) / 4f, 0, 0);
	share.colors [2 * i + 1] = new Color (0, (i + 1) / 4f, 0);
	share.backColors [i] = new Color (0, 0, (i + 1) / 4f);
}
share.scenario = new ShareScenario ();
share.Prepare ();
Console.WriteLine ("renderers: " + share.rends [0].material.color + " " + share.rends [1].material.color + ", back: " + share.scenario.backColor);

Console.WriteLine ("== StrikeText");
VertexHelper vh = new VertexHelper ();
// Two rows of two glyphs each, quads as a Text lays them: upper left, upper right, lower right, lower left.
float[,] glyphs = { { -12, -2, 0, 12 }, { 2, 12, 0, 8 }, { -12, -2, -30, -18 }, { 2, 12, -28, -20 } };
for (int g = 0; g < glyphs.GetLength (0); g++) {
	float[] xs = { glyphs [g, 0], glyphs [g, 1], glyphs [g, 1], glyphs [g, 0] };
	float[] ys = { glyphs [g, 3], glyphs [g, 3], glyphs [g, 2], glyphs [g, 2] };
	for (int v = 0; v < 4; v++) {
		vh.AddVert (new UIVertex { position = new Vector3 (xs [v], ys [v], 0) });
	}
}
// Captured as text first, since ModifyMesh rewrites the vertices in place.
string before = Vertices (vh);
new StrikeText ().ModifyMesh (vh);
Console.WriteLine ("before: " + before);
Console.WriteLine ("after:  " + Vertices (vh));

static string Vertices (VertexHelper vh)
{
	string s = "";
	for (int i = 0; i < vh.currentVertCount; i++) {
		UIVertex vertex = new UIVertex ();
		vh.PopulateUIVertex (ref vertex, i);
		// A bar goes before every fourth vertex after the first, so each glyph's quad reads apart.
		s += (i % 4 == 0 && i > 0 ? " | " : " ") + vertex.position.x + "," + vertex.position.y;
	}
	return s;
}
