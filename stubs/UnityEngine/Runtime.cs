// Stand-in for the Unity engine's runtime services and plain components: Time, Debug, PlayerPrefs
// (in memory for the run), Application, Input, Camera, audio, materials and inspector attributes.
// Nothing renders or plays: each keeps the state that the scripts read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> Values = new SortedDictionary<string, object>();
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public struct Touch { public int fingerId; }

	public static class Input
	{
		internal static bool held, down, up;
		public static Vector3 mousePosition;
		public static bool multiTouchEnabled;
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		/// <summary>
		/// A held mouse button counts as one touch here; Unity counts only real touches.
		/// </summary>
		public static int touchCount { get { return held ? 1 : 0; } }
		public static Touch GetTouch(int index) { return new Touch { fingerId = index }; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public Material material = new Material("Default");
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>
		/// This is fixed here; Unity derives the aspect from the screen or render target.
		/// </summary>
		public float aspect { get { return 16f / 9; } }
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.Find("Camera"))
					if (c is Camera cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
				return null;
			}
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once set; Unity clears it when the clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The load happens at the end of the current frame.</summary>
		public static void LoadScene(string name) { Engine.RequestScene(name); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public float alpha = 1;
		/// <summary>Nothing fades on screen: the target alpha is kept at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}
}
