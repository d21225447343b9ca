// Stand-in for the Unity engine, a host these machines lack: only what the scripts, the start and the tests call; no renderer, physics or audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public record struct Vector2(float x, float y) {
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z) {
	public static Vector3 zero;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion { public static Quaternion identity; }

public record struct Color(float r, float g, float b, float a) {
	public static Color white = new Color(1, 1, 1, 1), red = new Color(1, 0, 0, 1), black = new Color(0, 0, 0, 1);
	public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}

public record struct Rect(float x, float y, float width, float height);

public class Object {
	public string name;
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		GameObject source = (GameObject)original, copy = new GameObject(source.name + "(Clone)");
		copy.transform.position = position;
		foreach (Component c in source.components) copy.Add((Component)c.MemberwiseClone());
		return copy;
	}
	/// <summary>
	/// Unity defers destruction until the end of the frame and destroys only a component when one
	/// is passed. This stub removes the object at once and accepts only GameObjects.
	/// </summary>
	public static void Destroy(Object obj) { Engine.scene.Remove((GameObject)obj); }
	public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
}

public class GameObject : Object {
	public string tag;
	public Transform transform = new Transform();
	public bool activeSelf = true;
	internal bool kept;
	internal List<Component> components = new List<Component>();
	public GameObject(string name) { this.name = name; Engine.scene.Add(this); }
	internal T Add<T>(T component) where T : Component { component.gameObject = this; components.Add(component); return component; }
	public T AddComponent<T>() where T : Component, new() => Add(new T());
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public void SetActive(bool value) { activeSelf = value; }
	public GUIText guiText => GetComponent<GUIText>();
	public Collider2D collider2D => GetComponent<Collider2D>();
	public static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);
	/// <summary>
	/// Unity logs an error by default when no script has the method. This stub skips such a
	/// receiver silently.
	/// </summary>
	public void SendMessage(string methodName, object value) {
		foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
	}
}

public class Component : Object {
	public GameObject gameObject;
	public new string name => gameObject.name;
	public Transform transform => gameObject.transform;
	public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
	public AudioSource audio => GetComponent<AudioSource>();
	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform {
	public Vector3 position, localScale = new Vector3(1, 1, 1);
	/// <summary>
	/// Always world x here, whereas Unity's right turns with the object's rotation.
	/// </summary>
	public Vector3 right => new Vector3(1, 0, 0);
}

public class MonoBehaviour : Component {
	public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) Engine.coroutines.Add((this, routine)); }
}

// Not Unity's: the engine's own part, the loaded scene and one frame of the player loop.
public static class Engine {
	public static List<GameObject> scene = new List<GameObject>();
	internal static List<(MonoBehaviour, IEnumerator)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
	static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static void Frame(float seconds) {
		Time.frameTime = seconds;
		foreach (MonoBehaviour b in Behaviours()) if (started.Add(b)) Call(b, "Start");
		foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
		foreach (var c in coroutines.ToArray()) if (!scene.Contains(c.Item1.gameObject) || !c.Item2.MoveNext()) coroutines.Remove(c);
		foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI");
	}

	static MonoBehaviour[] Behaviours() => scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

	internal static void Call(MonoBehaviour b, string method, params object[] args) {
		MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null) m.Invoke(b, args);
	}
}

public static class Time {
	public static float timeScale = 1;
	internal static float frameTime;
	public static float deltaTime => frameTime * timeScale;
}

public static class Screen { public static int width = 700, height = 1000; }

public class Camera {
	public static Camera main = new Camera();
	/// <summary>
	/// A fixed mapping of 100 pixels per unit around the screen centre. Unity's depends on the
	/// camera's position, size and projection.
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) / 100, (p.y - Screen.height / 2f) / 100, 0);
}

public enum TouchPhase { Stationary, Ended }

public struct Touch { public Vector2 position; public TouchPhase phase; }

public static class Input {
	public static Touch[] touches = new Touch[0];
	public static int touchCount => touches.Length;
	public static Touch GetTouch(int index) => touches[index];
}

public class Collider2D : Component { public Vector2 size = new Vector2(1, 1); }

public static class Physics2D {
	public static Collider2D OverlapPoint(Vector2 point) => Engine.scene.Where(g => g.activeSelf).Select(g => g.collider2D).FirstOrDefault(c => c != null
		&& Math.Abs(point.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(point.y - c.transform.position.y) <= c.size.y / 2);
}

public class Rigidbody2D : Component { public float gravityScale = 1; }

public class AudioClip : Object { }

public class AudioSource : Component {
	public float volume = 1;
	/// <summary>
	/// Prints the clip's name instead of playing it.
	/// </summary>
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("Sound " + clip.name); }
}

public static class Resources {
	public static T Load<T>(string path) where T : Object, new() {
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
		// Returns a new empty object named by the path when a matching file exists, not the loaded
		// asset that Unity returns.
		return Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0 ? new T { name = path } : null;
	}
}

public class Animator : Component {
	public Dictionary<string, object> values = new Dictionary<string, object>();
	public void SetBool(string name, bool value) { values[name] = value; }
	public void SetFloat(string name, float value) { values[name] = value; }
	public void SetInteger(string name, int value) { values[name] = value; }
}

public class GUIText : Component {
	public string text;
	public int fontSize;
	public Color color = Color.white;
}

public class GUITexture : Component { }

public class Font : Object { }

public class Texture2D : Object {
	public Color[] pixels;
	public Texture2D(int width, int height) { }
	public void SetPixels(Color[] colors) { pixels = colors; }
	public void Apply() { }
}

public static class GUI {
	public static void DrawTexture(Rect position, Texture2D image) { Console.WriteLine("GUI.DrawTexture " + position + " " + image.pixels[0]); }
	public static void Label(Rect position, string text, GUIStyle style) { Console.WriteLine("GUI.Label " + position + " " + text.Replace("\n", " ")); }
}

public enum TextAnchor { MiddleCenter }

public class GUIStyleState { public Color textColor; }

public class GUIStyle {
	public int fontSize;
	public Font font;
	public GUIStyleState normal = new GUIStyleState();
	public TextAnchor alignment;
}

public static class Mathf {
	public static int RoundToInt(float f) => (int)Math.Round(f);
	public static float Abs(float f) => Math.Abs(f);
	public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
}

public static class Random {
	static System.Random random = new System.Random();
	public static int Range(int min, int max) => random.Next(min, max);
}

public static class Application {
	public static string loadedLevelName;
	/// <summary>
	/// Unity also loads the named level's objects. This stub only records the name and drops every
	/// object not kept.
	/// </summary>
	public static void LoadLevel(string name) {
		loadedLevelName = name;
		Engine.scene.RemoveAll(g => !g.kept);
	}
}

}
