// Stand-in for the Unity engine (namespace UnityEngine): only the members that the game's scripts call,
// doing their work plainly. Nothing is rendered; the player loop that drives it is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using N = System.Numerics;

namespace UnityEngine
{
	public class ExecuteInEditMode : Attribute { }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => default;
		public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public override bool Equals(object o) => o is Vector2 v && v == this;
		public override int GetHashCode() => HashCode.Combine(x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => default;
		public static Vector3 one => new(1, 1, 1);
		public Vector3 normalized => Normalize(this);
		public static Vector3 Normalize(Vector3 v) => v.x == 0 && v.y == 0 && v.z == 0 ? zero : N.Vector3.Normalize(v);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Math.Clamp(t, 0f, 1f));
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		N.Quaternion q;
		public static Quaternion identity => new() { q = N.Quaternion.Identity };
		public static Quaternion Euler(float x, float y, float z) => new() { q = N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180) };
		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, new Vector3(0, 1, 0));
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			if (forward.normalized.Equals(Vector3.zero)) return identity;
			N.Vector3 z = N.Vector3.Normalize(forward), x = N.Vector3.Normalize(N.Vector3.Cross(up, z)), y = N.Vector3.Cross(z, x);
			return new() { q = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)) };
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new() { q = a.q * b.q };
		public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
		public static implicit operator N.Quaternion(Quaternion a) => a.q;
	}

	// Column-vector convention, as the engine's: (a * b) applies b first.
	public struct Matrix4x4
	{
		N.Matrix4x4 m;
		public static Matrix4x4 TRS(Vector3 t, Quaternion r, Vector3 s) => new() { m = N.Matrix4x4.CreateScale(s) * N.Matrix4x4.CreateFromQuaternion(r) * N.Matrix4x4.CreateTranslation(t) };
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new() { m = b.m * a.m };
		public Matrix4x4 inverse { get { N.Matrix4x4.Invert(m, out var i); return new() { m = i }; } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"({x}, {y}, {width}, {height})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Rigidbody rigidbody => collider ? collider.GetComponent<Rigidbody>() : null;
	}

	public static class Mathf
	{
		public static float Round(float f) => MathF.Round(f);
		public static float Abs(float f) => MathF.Abs(f);
	}

	public static class Random
	{
		static readonly System.Random random = new();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step of 1/60 s; Unity measures each frame's real duration.
		/// </summary>
		public static float deltaTime = 1 / 60f, time;
		public static int frameCount;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1024 × 768, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held only in memory and lost on exit; Unity writes prefs to disk.
		/// </summary>
		public static readonly SortedDictionary<string, object> values = new();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void OpenURL(string url) => Debug.Log("Opening " + url);
		/// <summary>
		/// Records the name and loads nothing; Unity replaces the scene's objects.
		/// </summary>
		public static void LoadLevel(string name) { loadedLevelName = name; Debug.Log("Loading level " + name); }
	}

	public class GameObject
	{
		public string name;
		public bool activeSelf = true;
		public Transform transform;
		internal readonly List<Component> components = new();
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Host.objects.Add(this); }
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		internal IEnumerable<T> All<T>() => components.OfType<T>();
		/// <summary>
		/// Children keep their own flag, so they stay active; in Unity a deactivated parent
		/// deactivates its children.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		internal virtual Component Clone(GameObject to) { var c = (Component)MemberwiseClone(); c.gameObject = to; return c; }
		public static implicit operator bool(Component c) => c != null;
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new();
		Transform parentTransform;
		/// <summary>
		/// Only links the two; position stays world-space and a child does not move with its
		/// parent, unlike in Unity.
		/// </summary>
		public Transform parent { get => parentTransform; set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); } }
		public Vector3 forward { get => rotation * new Vector3(0, 0, 1); set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * new Vector3(0, 1, 0);
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, localScale);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
		internal override Component Clone(GameObject to) { var t = (Transform)base.Clone(to); t.children = new(); t.parentTransform = null; return t; }
	}

	public class MonoBehaviour : Component
	{
		bool isEnabled = true;
		internal bool awake, started;
		/// <summary>
		/// OnDisable is never sent here, unlike Unity, when a behaviour is disabled.
		/// </summary>
		public bool enabled { get => isEnabled; set { bool wake = value && !isEnabled && awake; isEnabled = value; if (wake) Send("OnEnable"); } }
		/// <summary>
		/// Finds only public methods; Unity also calls private message methods such as Update.
		/// </summary>
		internal object Send(string message) => GetType().GetMethod(message, Type.EmptyTypes)?.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null);
		internal override Component Clone(GameObject to) { var b = (MonoBehaviour)base.Clone(to); b.awake = b.started = false; return b; }
		public Coroutine StartCoroutine(IEnumerator routine) { var c = new Coroutine(routine); if (!c.done) Host.coroutines.Add(c); return c; }
		public static GameObject Instantiate(GameObject original)
		{
			// The clone is always active and has no children; Unity's keeps the original's active
			// state and copies its whole hierarchy.
			var copy = new GameObject(original.name + "(Clone)");
			copy.components.Clear();
			copy.components.AddRange(original.components.Select(c => c.Clone(copy)));
			copy.transform = copy.GetComponent<Transform>();
			return copy;
		}
	}

	public class Camera : Component
	{
		public static Camera main;
		/// <summary>
		/// The first camera created becomes main; Unity's Camera.main is the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public Camera() { main ??= this; }
		// A 60 degree vertical field of view.
		public Ray ViewportPointToRay(Vector3 p)
		{
			float h = MathF.Tan(MathF.PI / 6);
			return new Ray(transform.position, transform.rotation * new Vector3((p.x - 0.5f) * 2 * h * Screen.width / Screen.height, (p.y - 0.5f) * 2 * h, 1));
		}
	}

	public class Collider : Component { }
	public class TerrainCollider : Collider { }
	public class MeshCollider : Collider { public Mesh sharedMesh; }
	public class MeshFilter : Component { public Mesh sharedMesh; }
	public class Terrain : Component { }
	public class Rigidbody : Component { public bool freezeRotation; }
	public class Renderer : Component { public Material material; }
	public class GUIText : Component { public string text; }
	public class Mesh { }
	public class Material { public Color color; }
	public class Texture { }
	public class GUISkin { }
	public class AssetBundle { public byte[] bytes; }

	public static class Physics
	{
		// Each collider is a box: its transform's position, sized by its localScale.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			foreach (var c in Host.All<Collider>())
			{
				N.Vector3 o = ray.origin, d = ray.direction, p = c.transform.position, h = (N.Vector3)c.transform.localScale / 2;
				// A ray that starts inside a box hits it at distance 0; Unity's Raycast skips
				// colliders that contain the origin.
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					float a = (p[i] - h[i] - o[i]) / d[i], b = (p[i] + h[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far)
				{
					maxDistance = near;
					hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
				}
			}
			return hit.collider;
		}
	}

	public static class Caching
	{
		public static bool ready => true;
	}

	// Downloads for real; HttpClient.DefaultProxy (the http_proxy setting) says where to.
	public class WWW
	{
		readonly Task<byte[]> download;
		WWW(string url) => download = new HttpClient().GetByteArrayAsync(url);
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
		public bool isDone => download.IsCompleted;
		public float progress => isDone ? 1 : 0;
		public string error => download.Exception?.InnerException.Message;
		public AssetBundle assetBundle => new AssetBundle { bytes = download.Result };
	}
}
