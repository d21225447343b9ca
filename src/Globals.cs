using UnityEngine;

/// <summary>
/// The game's shared state, read and written by every script.
/// </summary>
public static class Globals {

	public static int Lifecounter, TopScore, StarCounter, count, currentGameState, nextScoreForBossIdx;
	// Boss thresholds: the star counts at which StarManager's rules step.
	public static int[] scoreForBoss = {50, 100, 150, 200};
	public static bool titohit, pauseOnDeath, alienLazerHit, alienLazerHit2, bossfight;
	public static float starCreationInSeconds;

	// A width x height texture filled with one colour.
	public static Texture2D MakeTex(int width, int height, Color col) {
		Color[] pix = new Color[width * height];
		for (int i = 0; i < pix.Length; i++) {
			pix[i] = col;
		}
		Texture2D result = new Texture2D(width, height);
		result.SetPixels(pix);
		result.Apply();
		return result;
	}
}
