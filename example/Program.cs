/*
 * Drives the game scripts from standard input. Main builds a scene with Build, then hands each
 * line and the wall-clock seconds since the previous line to Run, and prints Status after that
 * frame. Run turns the line into input for one frame before calling Engine.Frame: a touch in
 * Input.touches, a trigger message to Tito, or a Globals field set by reflection. The touch is
 * cleared afterwards, so it lasts exactly one frame. All state is static, in Engine.scene,
 * Globals, Time and Input, and is shared with the scripts and the tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start, doing the engine's part: builds the scene, then runs one frame for each line read.
/// </summary>
public class Program {

	static void Main(string[] args) {
		// With the "splash" argument the result is null, and Status then reports only the level,
		// timeScale and object count.
		Movimientotito tito = Build(args.Length > 0 && args[0] == "splash" ? "Splash" : "Game");
		// The first frame's seconds count from here, so time spent waiting for the first line goes
		// into that frame.
		DateTime last = DateTime.Now;
		string line;
		while ((line = Console.ReadLine()) != null) {
			// The sleep comes before now is read, so "wait 2" yields a frame of about two seconds.
			// Run handles no "wait" verb, so that frame has no other input.
			if (line.StartsWith("wait ")) Thread.Sleep(TimeSpan.FromSeconds(float.Parse(line.Substring(5))));
			DateTime now = DateTime.Now;
			Run(line, (float)(now - last).TotalSeconds);
			last = now;
			Console.WriteLine(Status(tito));
		}
	}

	// Builds the "Splash" or the "Game" scene; returns Tito's controller in the game.
	public static Movimientotito Build(string level) {
		Engine.scene.Clear();
		// A pause leaves timeScale at 0, so each build sets it back to 1.
		Time.timeScale = 1;
		Application.loadedLevelName = level;
		if (level == "Splash") {
			new GameObject("SplashScreen").AddComponent<SplashScreen>();
			return null;
		}
		new GameObject("sky");
		new GameObject("grass");
		foreach (string text in new[] {"Starcounter", "TopScore", "Lifecounter"}) new GameObject(text).AddComponent<GUIText>();
		// Run sends trigger messages to this exact name, so renaming the object breaks the enter,
		// stay and exit lines.
		GameObject tito = new GameObject("titowalkomgzomglol_0");
		tito.transform.position = new Vector2(0, -3.5f);
		tito.AddComponent<Animator>();
		tito.AddComponent<Rigidbody2D>();
		tito.AddComponent<AudioSource>();
		Movimientotito player = tito.AddComponent<Movimientotito>();
		Collider("alien1_0", -2, 2);
		Collider("alien2_0", 2, 2);
		Collider("LazerGreen", 0, 1).tag = "LazerBeam";
		player.pauseButton = Collider("pause", 3, 4.5f);
		player.unmuteButton = Collider("unmute", 2, 4.5f);
		// Mute and unmute share one box at (2, 4.5). Find and OverlapPoint skip inactive objects,
		// so a tap there reaches whichever button is active.
		player.muteButton = Collider("mute", 2, 4.5f);
		player.muteButton.SetActive(false);
		// The prefab is inactive, so its StarAI gets no Start or Update, but clones made by
		// Instantiate start active.
		GameObject star = Prefab("star");
		star.AddComponent<StarAI>();
		GameObject stars = new GameObject("StarManager");
		stars.transform.position = new Vector2(0, 4);
		stars.AddComponent<Animator>();
		stars.AddComponent<StarManager>().prefab = star;
		GameObject satellites = new GameObject("SateliteManager");
		satellites.transform.position = new Vector2(0, 3);
		satellites.AddComponent<SateliteManager>().prefab2 = Prefab("satelite");
		return player;
	}

	/// <summary>
	/// The box is the stub's default size of 1 by 1, centred on (x, y).
	/// </summary>
	static GameObject Collider(string name, float x, float y) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector2(x, y);
		g.AddComponent<Collider2D>();
		return g;
	}

	static GameObject Prefab(string name) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	// One frame for one line: empty, "touch X Y PHASE", "enter|stay|exit NAME", "wait SECONDS"
	// (Main sleeps first) or "set FIELD VALUE". Physics callbacks come before the frame.
	public static void Run(string line, float seconds) {
		// An empty line gives the verb "", so only Engine.Frame runs.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = w.Length > 0 ? w[0] : "";
		// The phase must be spelled as a TouchPhase name (Stationary or Ended), or Enum.Parse
		// throws.
		if (verb == "touch") Input.touches = new[] {new Touch {position = new Vector2(float.Parse(w[1]), float.Parse(w[2])), phase = Enum.Parse<TouchPhase>(w[3])}};
		if (verb == "enter" || verb == "stay" || verb == "exit") {
			// "enter" becomes OnTriggerEnter2D. The argument is the named object's collider; an
			// inactive or unknown name makes Find return null and throws here.
			GameObject.Find("titowalkomgzomglol_0").SendMessage("OnTrigger" + char.ToUpper(verb[0]) + verb.Substring(1) + "2D", GameObject.Find(w[1]).collider2D);
		}
		if (verb == "set") {
			// The field must be a public static field of Globals. For example, "set StarCounter
			// 40" converts "40" to the int 40.
			FieldInfo field = typeof(Globals).GetField(w[1]);
			field.SetValue(null, Convert.ChangeType(w[2], field.FieldType));
		}
		Engine.Frame(seconds);
		// Clearing after the frame keeps a touch from repeating on the following lines.
		Input.touches = new Touch[0];
	}

	static string Status(Movimientotito t) {
		string s = "level " + Application.loadedLevelName + ", timeScale " + Time.timeScale;
		// After a level load removes Tito's object from the scene, only this short form is
		// printed.
		if (t == null || !Engine.scene.Contains(t.gameObject)) return s + ", objects " + Engine.scene.Count;
		GUIText counter = GameObject.Find("Starcounter").guiText;
		Animator anim = t.GetComponent<Animator>();
		// An Animator parameter that has not been set yet prints as empty, because
		// GetValueOrDefault gives null.
		return s + ", tito x " + F(t.transform.position.x) + " facing " + t.transform.localScale.x
			+ ", sky " + F(GameObject.Find("sky").transform.position.x) + " grass " + F(GameObject.Find("grass").transform.position.x)
			+ ", gravity " + t.rigidbody2D.gravityScale + ", volume " + t.audio.volume + (t.muteButton.activeSelf ? ", mute" : ", unmute") + " shows"
			+ ", counter \"" + counter.text + "\" " + counter.color + " size " + counter.fontSize
			+ ", stars held " + Globals.StarCounter + " spawned " + Globals.count + ", satellites " + Engine.scene.Count(g => g.name == "satelite(Clone)")
			+ ", Hit " + anim.values.GetValueOrDefault("Hit") + " Speed " + anim.values.GetValueOrDefault("Speed");
	}

	static string F(float value) {
		// Rounds to at most three decimals without trailing zeros: 2.34567 gives "2.346" and -3
		// gives "-3".
		return value.ToString("0.###");
	}
}
