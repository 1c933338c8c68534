/*
 * Sends analytics as fire-and-forget GET requests to the legacy Google Analytics tracking-gif
 * endpoint. SendEvent checks for network reachability, sets account and domain, and calls
 * LogEvent. LogEvent packs the page, screen, random cookie-style visitor values and optional event
 * data into one query string. It then starts a WWW request whose response is never read.
 */
using UnityEngine;
using System.Collections;

public static class GoogleAnalyticsHelper
{
	static string accountid;
	static string domain = "";
	static Hashtable requestParams = new Hashtable();
	
	public static void Settings (string p_accountid, string p_domain)
	{
		domain = p_domain;
		accountid = p_accountid;
	}
	
	public static void LogPage (string page)
	{
		LogEvent (page, "", "", "", 0);
	}
	
	public static void LogEvent (string page, string category, string action, string opt_label, int opt_value)
	{
		// Nothing is sent until Settings has given a non-empty domain.
		if (domain.Length == 0) {
			return;
		}
		
		// Info that remains constant within a session
		int rnd = Random.Range (10000000, 99999999);
		long rndRefer = Random.Range (1000000000, 2000000000);
		
		// Grab the current time
		long time = GetEpochTime ();
		
		// Construct the gif hit url
		string escapedEquals = "%3D";
		string escapedPipe = "%7C";
		
		// Cookie value: random visitor id, a random number, the current epoch time three times,
		// then a session count of 2.
		string utmcc = rnd + "." + rndRefer + "." + time + "." + time + "." + time + ".2" + WWW.EscapeURL (";") + WWW.EscapeURL ("+");
		string keycode = 
				   "utmcsr" + escapedEquals + "(direct)" + escapedPipe +
				   "utmccn" + escapedEquals + "(direct)" + escapedPipe +
				   "utmcmd" + escapedEquals + "(none)" + WWW.EscapeURL(";");

		string utmz = rnd + "."
						+ time + ".2.2.2." + keycode;
		
		// An empty page name falls back to the loaded scene's name.
		if (page.Length == 0) {
			page = Application.loadedLevelName;
		}
		
		// Clear the old request params
		requestParams.Clear ();
		
		// Construct the gif hit url
		requestParams.Add ("utmwv", "4.6.5");
		requestParams.Add ("utmn", rndRefer.ToString ());
		requestParams.Add ("utmhn", WWW.EscapeURL (domain));
		
		requestParams.Add ("utmcs", "ISO-8859-1");
		requestParams.Add ("utmsr", Screen.currentResolution.width.ToString () + "x" + Screen.currentResolution.height.ToString ());
		requestParams.Add ("utmsc", "24-bit");
		requestParams.Add ("utmul", "nl");
		requestParams.Add ("utmje", "0");
		requestParams.Add ("utmfl", "-");
		requestParams.Add ("utmdt", WWW.EscapeURL (page));
		requestParams.Add ("utmhid", rndRefer.ToString ());
		requestParams.Add ("utmr", "-");
		requestParams.Add ("utmp", page);
		
		// Account name for the current analytics project
		requestParams.Add ("utmac", accountid);
		requestParams.Add ("utmcc", "__utma" + escapedEquals + utmcc + "__utmz" + escapedEquals + utmz);
		
		// Event data needs both category and action; category "a", action "b", label "c", value 4
		// gives "5(a*b*c)(4)", while an empty label gives "5(a*b)" and drops the value.
		if (category.Length > 0 && action.Length > 0) {
			string combo = "5(" + category + "*" + action;
			
			if (opt_label.Length > 0) {
				combo += "*" + opt_label + ")(" + opt_value.ToString () + ")";
			} else {
				combo += ")";
			}
			
			requestParams.Add ("utme", combo);
			requestParams.Add ("utmt", "event");
		}
		
		ArrayList args = new ArrayList ();
		
		// Build arg array.
		foreach (string s in requestParams.Keys) {
			args.Add (s + "=" + requestParams [s]);
		}
		
		string url = "http://www.google-analytics.com/__utm.gif?" + string.Join ("&", (string[])args.ToArray (typeof(string)));
		new WWW (url);
	}
	
	public static void SendEvent (string _category, string _action, int _value = 0)
	{	
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			GoogleAnalyticsHelper.Settings ("UA-XXXXXXXX-X", "http://fendalor.example/happyhop");
			// Page and category get fixed strings here, so the caller's category and action arrive
			// as the event's action and label.
			GoogleAnalyticsHelper.LogEvent ("FendaLor", "HappyHop", _category, _action, _value);
		}
	}
	
	static long GetEpochTime ()
	{
		System.DateTime curDate = System.DateTime.Now;
		System.DateTime epoch = System.Convert.ToDateTime ("1/1/1970 0:00:00 AM");
		System.TimeSpan span = curDate.Subtract (epoch);
		
		// Whole seconds since 1970 by the local clock, not UTC, so this can differ from
		// GiftSystem's count by the time zone offset.
		return (((span.Days * 24 + span.Hours) * 60 + span.Minutes) * 60 + span.Seconds);
	}
}
