// Stand-in for the engine (UnityEngine): values, assets, devices and the static services that the
// client's scripts call. Time and Input are fed by Player's frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 back { get { return new Vector3(0, 0, -1); } }

		public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public Color(float r, float g, float b) : this(r, g, b, 1) {}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
	}

	public class Sprite : Object {}

	public class Texture : Object {}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		private Material m_material;

		public Material material
		{
			get
			{
				if (m_material == null)
					m_material = new Material();
				return m_material;
			}
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public struct WebCamDevice
	{
		public string name;
	}

	/// <summary>
	/// The cameras are named by WEBCAM_DEVICES, separated by ';'.
	/// </summary>
	public class WebCamTexture : Texture
	{
		public bool isPlaying;

		/// <summary>
		/// Only the device name is kept, as the object's name. The requested size and frame rate
		/// are ignored here, whereas Unity passes them to the camera as a request.
		/// </summary>
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			name = deviceName;
		}

		/// <summary>
		/// With WEBCAM_DEVICES unset this gives an empty array. Names come back in the listed
		/// order, with empty entries dropped. Unity instead enumerates the attached cameras.
		/// </summary>
		public static WebCamDevice[] devices
		{
			get
			{
				List<WebCamDevice> list = new List<WebCamDevice>();
				string names = Environment.GetEnvironmentVariable("WEBCAM_DEVICES");
				if (names != null)
					foreach (string n in names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
						list.Add(new WebCamDevice { name = n });
				return list.ToArray();
			}
		}

		/// <summary>
		/// Play and Stop only flip isPlaying; no frames are captured, unlike Unity, which starts
		/// and stops the device.
		/// </summary>
		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode
	{
		None = 0,
		Tab = 9, Return = 13,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256,
		F1 = 282,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
	}

	public enum CursorLockMode
	{
		None,
		Locked,
		Confined,
	}

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float realtimeSinceStartup { get; internal set; }
	}

	/// <summary>
	/// Keys pressed or released are seen by GetKeyDown and GetKeyUp during the next frame only; the
	/// mouse axes likewise.
	/// </summary>
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> up = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> nextUp = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Dictionary<string, float> nextAxes = new Dictionary<string, float>();

		internal static void BeginFrame()
		{
			down = nextDown;
			up = nextUp;
			axes = nextAxes;
			nextDown = new HashSet<KeyCode>();
			nextUp = new HashSet<KeyCode>();
			nextAxes = new Dictionary<string, float>();
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }

		public static void LogWarningFormat(string format, params object[] args) { Console.Out.WriteLine(format, args); }

		public static void LogError(object message) { Console.Error.WriteLine(message); }

		public static void LogErrorFormat(string format, params object[] args) { Console.Error.WriteLine(format, args); }

		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}

	public static class Random
	{
		static System.Random m_random = new System.Random();

		/// <summary>
		/// max is exclusive.
		/// </summary>
		public static int Range(int min, int max) { return m_random.Next(min, max); }
	}

	public static class Application
	{
		/// <summary>
		/// Takes effect at the end of the frame: every object not kept is destroyed and the scene that
		/// was registered under this name is built again.
		/// </summary>
		public static void LoadLevel(string name) { Player.pendingScene = name; }
	}
}
