// Stand-in for the game engine's runtime services: Time, Screen, Input, Debug, Application,
// attributes, cameras, audio state and legacy networking. host/ sets what the device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480 here, where the engine reports the device's real screen size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static bool down, up;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		internal static void EndFrame() { down = up = false; keys.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum SystemLanguage { English }

	public static class Application
	{
		internal static string loadedLevelName;
		internal static Action quit;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { quit(); }
	}

	public class HideInInspector : Attribute { }
	public class RPC : Attribute { }

	public class Camera : MonoBehaviour
	{
		public float orthographicSize = 1;
		public static Camera mainCamera { get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	// Sound state only: there is no sound device.
	public class AudioSource : MonoBehaviour
	{
		public bool loop;
		public float pitch = 1, volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum RPCMode { All }

	public class NetworkView : MonoBehaviour
	{
		/// <summary>
		/// Always true, and RPC calls the method on this object only, where the engine also sends
		/// it to the other peers.
		/// </summary>
		public bool isMine { get { return true; } }
		public void RPC(string name, RPCMode mode, params object[] args) { Engine.SendMessage(gameObject, name, args); }
	}
}
