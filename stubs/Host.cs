// Stand-in for the Unity engine's player loop, input and immediate-mode GUI. The host builds a scene
// with GameObjects, feeds input for the next frame and ticks frames at a fixed step of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new();
		internal static List<Coroutine> coroutines = new();
		public static readonly List<(string kind, Rect rect, string text)> drawn = new();

		public static IEnumerable<T> All<T>() => objects.Where(g => g.activeSelf).SelectMany(g => g.All<T>()).ToList();

		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			drawn.Clear();
			PlayerPrefs.values.Clear();
			Input.Clear();
			Input.axes.Clear();
			Camera.main = null;
			Application.loadedLevelName = null;
			Time.time = Time.frameCount = 0;
		}

		public static void Key(KeyCode key) => Input.keysUp.Add(key);
		public static void Click(float x, float y) => GUI.click = new Vector2(x, y);
		public static void Button(string name) => Input.buttonsDown.Add(name);
		public static void Axis(string name, float value) => Input.axes[name] = value;

		public static void Run(float seconds)
		{
			for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			var behaviours = All<MonoBehaviour>();
			// Unity sends Awake and OnEnable when a component is added; here Awake is never sent
			// and OnEnable waits for the next Frame.
			foreach (var b in behaviours.Where(b => !b.awake))
			{
				b.awake = true;
				if (b.enabled) b.Send("OnEnable");
			}
			foreach (var b in behaviours.Where(b => b.enabled && !b.started))
			{
				b.started = true;
				if (b.Send("Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
			Send(behaviours, "Update");
			foreach (var c in coroutines.ToList()) if (c.ready) c.Step();
			coroutines.RemoveAll(c => c.done);
			Send(behaviours, "LateUpdate");
			drawn.Clear();
			// OnGUI runs once a frame here; Unity calls it once for each GUI event, often several
			// times a frame.
			foreach (var b in behaviours) if (b.enabled && b.started) { GUI.changed = false; b.Send("OnGUI"); }
			Input.Clear();
		}

		static void Send(IEnumerable<MonoBehaviour> behaviours, string message)
		{
			foreach (var b in behaviours) if (b.enabled && b.started) b.Send(message);
		}
	}

	public sealed class Coroutine
	{
		readonly IEnumerator routine;
		object wait;
		int frame;
		internal bool done;
		internal Coroutine(IEnumerator routine) { this.routine = routine; Step(); }
		internal bool ready => frame < Time.frameCount && wait switch
		{
			float until => Time.time >= until - 1e-4f,
			WWW download => download.isDone,
			Coroutine other => other.done,
			_ => true,
		};
		internal void Step()
		{
			frame = Time.frameCount;
			done = !routine.MoveNext();
			wait = routine.Current is WaitForSeconds w ? Time.time + w.seconds : routine.Current;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>
	/// Only seven keys, with values unlike Unity's KeyCode numbers.
	/// </summary>
	public enum KeyCode { Return, UpArrow, DownArrow, RightArrow, LeftArrow, C, O }

	public static class Input
	{
		internal static List<KeyCode> keysUp = new();
		internal static List<string> buttonsDown = new();
		internal static Dictionary<string, float> axes = new();
		internal static void Clear() { keysUp.Clear(); buttonsDown.Clear(); GUI.click = null; }
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		/// <summary>
		/// Unity's names for arrow keys, such as "up", match nothing here; only the lower-cased
		/// enum name does.
		/// </summary>
		public static bool GetKeyUp(string name) => keysUp.Exists(k => k.ToString().ToLowerInvariant() == name);
		public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
		/// <summary>
		/// An unknown axis gives 0 here, where Unity throws.
		/// </summary>
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	}

	// Each frame's controls are kept in Host.drawn; the first control under a click takes it.
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		public static bool changed;
		internal static Vector2? click;
		static Vector2 origin;

		static Rect Draw(string kind, Rect r, string text)
		{
			r = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
			Host.drawn.Add((kind, r, text));
			return r;
		}

		static float? Hit(Rect r)
		{
			if (click is not Vector2 p || !r.Contains(p)) return null;
			click = null;
			return (p.x - r.x) / r.width;
		}

		public static void Label(Rect position, string text) => Draw("Label", position, text);
		public static void DrawTexture(Rect position, Texture image) => Draw("Texture", position, "");
		public static bool Button(Rect position, string text) => Hit(Draw("Button", position, text)) != null;

		public static int Toolbar(Rect position, int selected, string[] texts)
		{
			var f = Hit(Draw("Toolbar", position, string.Join(" ", texts.Select((t, i) => i == selected ? "[" + t + "]" : t))));
			if (f == null) return selected;
			changed = true;
			return (int)(f * texts.Length);
		}

		public static Rect Window(int id, Rect position, WindowFunction func, string title)
		{
			var r = Draw("Window", position, title);
			origin = new Vector2(r.x, r.y);
			func(id);
			origin = default;
			return r;
		}
	}
}
