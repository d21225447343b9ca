using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen out to a colour, loads a level, then fades back in. It counts game time, so
/// a timeScale of 0 holds the fade.
/// </summary>
public class AutoFade : MonoBehaviour {

	private Color color;
	private float alpha;

	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color) {
		GameObject fade = new GameObject("AutoFade");
		DontDestroyOnLoad(fade);
		AutoFade fader = fade.AddComponent<AutoFade>();
		fader.color = color;
		fader.StartCoroutine(fader.Fade(level, fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(string level, float fadeOutTime, float fadeInTime) {
		while (alpha < 1) {
			yield return null;
			alpha += Time.deltaTime / fadeOutTime;
		}
		Application.LoadLevel(level);
		while (alpha > 0) {
			yield return null;
			alpha -= Time.deltaTime / fadeInTime;
		}
		Destroy(gameObject);
	}

	void OnGUI() {
		color.a = Mathf.Clamp01(alpha);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Globals.MakeTex(1, 1, color));
	}
}
