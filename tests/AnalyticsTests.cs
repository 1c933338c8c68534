using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	/// <summary>The request lines that the WWW stand-in writes while the action runs.</summary>
	static string[] Requests(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter written = new StringWriter();
		Console.SetOut(written);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return written.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	[Fact]
	public void SendEventAndLogPageBuildHitUrls()
	{
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Application.loadedLevelName = "Menu";
		Screen.currentResolution = new Resolution { width = 640, height = 960 };

		string[] sent = Requests(() => GoogleAnalyticsHelper.SendEvent("Level", "Complete", 3));
		string url = Assert.Single(sent);
		Assert.StartsWith("GET http://www.google-analytics.com/__utm.gif?", url);
		Assert.Contains("*Level*Complete)(3)&", url + "&");
		Assert.Contains("&utmt=event", "&" + url);
		Assert.Contains("&utmsr=640x960&", "&" + url + "&");

		string page = Assert.Single(Requests(() => GoogleAnalyticsHelper.LogPage("")));
		Assert.Contains("&utmp=Menu&", "&" + page + "&");
		Assert.DoesNotContain("utme=", page);
	}

	[Fact]
	public void SendEventSendsNothingWhenOffline()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Empty(Requests(() => GoogleAnalyticsHelper.SendEvent("Level", "Complete", 3)));
	}
}
