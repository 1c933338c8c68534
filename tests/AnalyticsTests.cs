/*
 * Checks analytics hits by catching what is written to the console while a call runs, since each
 * request is printed as one GET line, then splitting the hit URL into parameters and looking for
 * each. The host values are static and shared, so each test sets reachability, level name and
 * resolution itself before calling.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	/// <summary>The request lines that the WWW stand-in writes while the action runs.</summary>
	static string[] Requests(Action action)
	{
		// The old writer is put back in finally, so a throwing action cannot leave later output
		// going into the buffer.
		TextWriter console = Console.Out;
		StringWriter written = new StringWriter();
		Console.SetOut(written);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		// Empty entries are dropped so the trailing newline of the last request does not count as
		// a request.
		return written.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>The parameters of a hit URL, which come in no fixed order.</summary>
	static string[] Parameters(string url)
	{
		// Everything after '?' is split on '&'; with no '?', IndexOf gives -1 and the whole string
		// is split.
		return url.Substring(url.IndexOf('?') + 1).Split('&');
	}

	[Fact]
	public void SendEventAndLogPageBuildHitUrls()
	{
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Application.loadedLevelName = "Menu";
		Screen.currentResolution = new Resolution { width = 640, height = 960 };

		string url = Assert.Single(Requests(() => GoogleAnalyticsHelper.SendEvent("Level", "Complete", 3)));
		Assert.StartsWith("GET http://www.google-analytics.com/__utm.gif?", url);
		string[] hit = Parameters(url);
		Assert.Contains(hit, p => p.StartsWith("utme=5(") && p.EndsWith("*Level*Complete)(3)"));
		Assert.Contains("utmt=event", hit);
		Assert.Contains("utmsr=640x960", hit);

		// LogPage with an empty name is checked to fall back to the loaded level, Menu, and to
		// carry no event parameter.
		string page = Assert.Single(Requests(() => GoogleAnalyticsHelper.LogPage("")));
		Assert.Contains("utmp=Menu", Parameters(page));
		Assert.DoesNotContain("utme=", page);
	}

	[Fact]
	public void SendEventSendsNothingWhenOffline()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Empty(Requests(() => GoogleAnalyticsHelper.SendEvent("Level", "Complete", 3)));
	}
}
