// Stand-in for the Unity engine (UnityEngine): Time (fixed 1/30 s frames), Input (touches set by the host),
// Screen (1280x720), Camera (orthographic screen<->world), Random (one seedable generator), Debug, Application.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];

		// Host: the fingers on the screen from now on (none: call with no arguments).
		public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 1f;

		// The enabled camera on an active object tagged "MainCamera", else the first active enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in Engine.s_Cameras)
				{
					if (c.m_Destroyed || c.gameObject.m_IsAsset || !c.enabled || !c.gameObject.activeInHierarchy) continue;
					if (c.gameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float UnitsPerPixel { get { return m_OrthographicSize / (Screen.height / 2f); } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var p = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * k, p.y + (position.y - Screen.height / 2f) * k, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((position.x - p.x) / k + Screen.width / 2f, (position.y - p.y) / k + Screen.height / 2f, position.z);
		}
	}

	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		// int: max exclusive (min when max <= min); float: both ends inclusive.
		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.DebugLog(message == null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		public static string version { get { return "1.0"; } }
	}
}
