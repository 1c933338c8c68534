// A small working replacement for the SecurePlayerPrefs plug-in, which is outside code: it stores
// plainly through the engine's PlayerPrefs, with no cipher, and a long as its text.
using System.Globalization;
using UnityEngine;

namespace SecPlayerPrefs
{
	public static class SecurePlayerPrefs
	{
		public static bool HasKey (string key) { return PlayerPrefs.HasKey (key); }
		public static int GetInt (string key, int defaultValue) { return PlayerPrefs.GetInt (key, defaultValue); }
		public static void SetInt (string key, int value) { PlayerPrefs.SetInt (key, value); }
		public static float GetFloat (string key, float defaultValue) { return PlayerPrefs.GetFloat (key, defaultValue); }
		public static void SetFloat (string key, float value) { PlayerPrefs.SetFloat (key, value); }
		public static string GetString (string key, string defaultValue) { return PlayerPrefs.GetString (key, defaultValue); }
		public static void SetString (string key, string value) { PlayerPrefs.SetString (key, value); }

		public static long GetLong (string key, long defaultValue)
		{
			long value;
			return long.TryParse (PlayerPrefs.GetString (key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetLong (string key, long value)
		{
			PlayerPrefs.SetString (key, value.ToString (CultureInfo.InvariantCulture));
		}
	}
}
