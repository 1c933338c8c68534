// A plain stand-in for the Unity engine, which does not run here: only the members that src/, the
// example and the tests call. The host (the example or a test) does the engine's part: it sets
// Time.deltaTime, Application and Screen, and runs a component's Update through SendMessage.
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public Transform transform = new Transform ();

		/// <summary>Calls the named method of this component, private ones too.</summary>
		public void SendMessage (string methodName)
		{
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null);
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion localRotation;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = t < 0 ? 0 : (t > 1 ? 1 : t);
			return a + (b - a) * t;
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	/// <summary>Keeps the Euler angles it is made from, each read back in 0..360.</summary>
	public struct Quaternion
	{
		Vector3 angles;

		public Vector3 eulerAngles { get { return angles; } }

		public static Quaternion Euler (Vector3 euler)
		{
			Quaternion q = new Quaternion ();
			q.angles = new Vector3 (Wrap (euler.x), Wrap (euler.y), Wrap (euler.z));
			return q;
		}

		static float Wrap (float angle)
		{
			return (angle % 360 + 360) % 360;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a);
		}
	}

	public class Sprite { }

	public class Mesh { }

	public class Material
	{
		public Color color;
	}

	public class MeshRenderer
	{
		public Material material = new Material ();
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) { return generator.Next (min, max); }

		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
	}

	public static class Mathf
	{
		public static int Clamp (int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
		public static int Max (int a, int b) { return a > b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
	}

	public static class Time
	{
		/// <summary>Seconds the current frame stands for; the host sets it before each frame.</summary>
		public static float deltaTime;
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key, int defaultValue) { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static float GetFloat (string key, float defaultValue) { return Get (key, defaultValue); }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static string GetString (string key, string defaultValue) { return Get (key, defaultValue); }
		public static void SetString (string key, string value) { values [key] = value; }

		static T Get<T> (string key, T defaultValue)
		{
			object value;
			return values.TryGetValue (key, out value) && value is T ? (T)value : defaultValue;
		}
	}

	/// <summary>There is no network: a request is kept and written to the console, not sent.</summary>
	public class WWW
	{
		public string url;

		public WWW (string url)
		{
			this.url = url;
			System.Console.WriteLine ("GET " + url);
		}

		public static string EscapeURL (string s) { return WebUtility.UrlEncode (s); }
		public static string UnEscapeURL (string s) { return WebUtility.UrlDecode (s); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName = "";
		public static NetworkReachability internetReachability;
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static Resolution currentResolution;
	}
}

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : MonoBehaviour
	{
		public abstract void ModifyMesh (Mesh mesh);
		public abstract void ModifyMesh (VertexHelper vh);
	}

	public struct UIVertex
	{
		public Vector3 position;
	}

	/// <summary>The vertices of a UI mesh; the host fills it, as a Text would.</summary>
	public class VertexHelper
	{
		readonly List<UIVertex> verts = new List<UIVertex> ();

		public int currentVertCount { get { return verts.Count; } }
		public void AddVert (UIVertex v) { verts.Add (v); }
		public void PopulateUIVertex (ref UIVertex vertex, int i) { vertex = verts [i]; }
		public void SetUIVertex (UIVertex vertex, int i) { verts [i] = vertex; }
	}
}

namespace UnityEngine.iOS
{
	public class LocalNotification
	{
		public System.DateTime fireDate;
		public string alertBody;
	}

	/// <summary>There is no device: scheduled notifications are kept in a list.</summary>
	public static class NotificationServices
	{
		static readonly List<LocalNotification> scheduled = new List<LocalNotification> ();

		public static LocalNotification[] scheduledLocalNotifications { get { return scheduled.ToArray (); } }
		public static void ScheduleLocalNotification (LocalNotification notification) { scheduled.Add (notification); }
		public static void CancelAllLocalNotifications () { scheduled.Clear (); }
	}
}
