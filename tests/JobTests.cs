/*
 * Checks the game scripts by driving frames through Program.Run with chosen seconds, then reading
 * Globals, scene objects, GUIText fields and the console output. Each test gets a freshly built
 * Game scene from the constructor, and tests set any other state they depend on before their first
 * frame. Screen touches map to world points through the stub camera, 100 pixels per unit around
 * (350, 500).
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// One test a job of JOBS.md, through the scene that the start builds. The engine's state is
// static, so all tests stay in this one class and run one at a time.
public class JobTests {

	/// <summary>
	/// Collects the lines the stubs print, GUI.DrawTexture, GUI.Label and Sound, so tests can
	/// search them.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	readonly Movimientotito tito;

	public JobTests() {
		Console.SetOut(output);
		// StarCounter and count are the only Globals reset here; Build resets timeScale.
		Globals.StarCounter = Globals.count = 0;
		tito = Program.Build("Game");
	}

	/// <summary>
	/// Repeats the same line and seconds; Run("", 1, 100) is one hundred one-second frames.
	/// </summary>
	static void Run(string line, float seconds, int frames = 1) {
		for (int i = 0; i < frames; i++) Program.Run(line, seconds);
	}

	static float X(string name) {
		return GameObject.Find(name).transform.position.x;
	}

	/// <summary>
	/// Comparing one tuple makes a failure show text, size and colour together.
	/// </summary>
	static void Text(string name, string text, int size, Color color) {
		GUIText guiText = GameObject.Find(name).guiText;
		Assert.Equal((text, size, color), (guiText.text, guiText.fontSize, guiText.color));
	}

	static int Satellites() {
		return Engine.scene.Count(g => g.name == "satelite(Clone)");
	}

	[Fact]
	public void SplashFadesOutLoadsMainmenuAndFadesIn() {
		// This replaces the game scene built by the constructor, so the tito field is no longer in
		// the scene.
		Program.Build("Splash");
		Run("", 0);
		Run("", 3);
		Assert.Equal("Splash", Application.loadedLevelName);
		Run("", 1);
		Assert.Equal("Mainmenu", Application.loadedLevelName);
		// The last printed line is the fade drawn fully black, alpha 1.
		Assert.EndsWith("RGBA(0, 0, 0, 1)", output.ToString().Trim());
		Run("", 0.5f);
		// After the load, only the kept AutoFade object remains; the next frame ends the fade-in
		// and removes it.
		Assert.Single(Engine.scene);
		Run("", 0.5f);
		Assert.Empty(Engine.scene);
	}

	[Fact]
	public void GameStartSetsLivesTextsAndState() {
		Globals.TopScore = 7;
		Globals.currentGameState = 2;
		// A zero-second frame runs every Start and an Update with deltaTime 0.
		Run("", 0);
		Assert.Equal((3, 0), (Globals.Lifecounter, Globals.currentGameState));
		Text("Starcounter", "0/50", 100, Color.white);
		Text("TopScore", "TopScore: 7", 58, Color.white);
		Assert.Equal(140, GameObject.Find("Lifecounter").guiText.fontSize);
	}

	[Fact]
	public void TouchSteersTitoWithinBoundsAndShiftsTheParallax() {
		Animator anim = tito.GetComponent<Animator>();
		// Screen (100, 100) maps to world (-2.5, -4), left of Tito.
		Run("touch 100 100 Stationary", 1);
		Assert.Equal(-1.3f, tito.transform.position.x, 3);
		Assert.Equal((-1f, 1f), (tito.transform.localScale.x, anim.values["Speed"]));
		Assert.Equal((0.005f, 0.01f), (X("sky"), X("grass")));
		Run("", 1, 100);
		Assert.Equal((-3f, 0.25f, 0.5f), (tito.transform.position.x, X("sky"), X("grass")));
		Run("touch 100 600 Stationary", 1);
		Run("touch 600 100 Stationary", 0.5f);
		Assert.Equal((-2.35f, 1f), (tito.transform.position.x, tito.transform.localScale.x));
		Run("touch 100 600 Ended", 1);
		Assert.Equal((-2.35f, 0f), (tito.transform.position.x, anim.values["Speed"]));
		Globals.titohit = true;
		Run("", 1);
		Assert.Equal((true, false), (anim.values["Hit"], Globals.titohit));
		Run("", 1);
		Assert.Equal(false, anim.values["Hit"]);
	}

	[Fact]
	public void PauseButtonStopsTimeAndATapElsewhereResumes() {
		Run("", 0);
		Globals.currentGameState = 1;
		// Screen (650, 950) maps to (3, 4.5), inside the pause button's box.
		Run("touch 650 950 Ended", 0.1f);
		Run("", 10, 2);
		// With timeScale 0, deltaTime is 0, so twenty seconds of frames spawn neither stars nor
		// satellites.
		Assert.Equal((0f, 0, 0), (Time.timeScale, Globals.count, Satellites()));
		Assert.Contains("RGBA(0, 0, 0, 0.8)" + Environment.NewLine + "GUI.Label", output.ToString());
		Assert.Contains("PAUSED  Touch Anywhere To Continue", output.ToString());
		// Screen (100, 600) maps to (-2.5, 1), outside every collider box.
		Run("touch 100 600 Ended", 0.1f);
		Run("", 2);
		Assert.Equal((1f, 1), (Time.timeScale, Globals.count));
	}

	[Fact]
	public void UnmuteSilencesTheMusicAndMuteRestoresIt() {
		tito.audio.volume = 0.6f;
		// Screen (550, 950) maps to (2, 4.5), the box that mute and unmute share, so the second
		// identical tap toggles back.
		Run("touch 550 950 Ended", 0.1f);
		Assert.Equal((0f, true, false), (tito.audio.volume, tito.muteButton.activeSelf, tito.unmuteButton.activeSelf));
		Run("touch 550 950 Ended", 0.1f);
		Assert.Equal((0.6f, false, true), (tito.audio.volume, tito.muteButton.activeSelf, tito.unmuteButton.activeSelf));
	}

	[Fact]
	public void LaserBeamFlipsGravityAndStealsDownToAQuarter() {
		Globals.StarCounter = 40;
		Run("enter LazerGreen", 0.1f);
		Assert.Equal(-20, tito.rigidbody2D.gravityScale);
		Run("stay LazerGreen", 0.1f, 35);
		Assert.Equal((10, -20f), (Globals.StarCounter, tito.rigidbody2D.gravityScale));
		Text("Starcounter", "10", 140, Color.red);
		Run("", 0.1f);
		Assert.Equal(20, tito.rigidbody2D.gravityScale);
		Thread.Sleep(2000);
		Run("exit LazerGreen", 0.1f);
		Text("Starcounter", "10/50", 100, Color.white);
		Assert.Equal((20f, 0), (tito.rigidbody2D.gravityScale, tito.starsStolenCounter));
	}

	[Fact]
	public void AlienFreezesTimeThenFadesToGameOver() {
		Globals.alienLazerHit2 = true;
		Run("enter LazerGreen", 0.1f);
		Assert.Contains("Sound SFX/aaah1", output.ToString());
		Assert.False(Globals.alienLazerHit || Globals.alienLazerHit2);
		Run("enter alien1_0", 0.1f);
		Run("", 0.1f, 2);
		Assert.Equal((0f, "Game"), (Time.timeScale, Application.loadedLevelName));
		Thread.Sleep(1000);
		Run("", 0.1f);
		Assert.Equal("Game", Application.loadedLevelName);
		Run("", 0.1f);
		Assert.Equal("Gameoverscene", Application.loadedLevelName);
	}

	[Fact]
	public void StarsSpawnEveryTwoSecondsSpeedUpAndStopInStateFour() {
		// Two one-second frames in state 0 yield one star.
		Run("", 1, 2);
		Assert.Equal(1, Globals.count);
		Run("", 1);
		Assert.Same(GameObject.Find("StarManager"), GameObject.Find("star(Clone)").GetComponent<StarAI>().StarManager);
		Run("", 1, 2);
		Assert.Equal(1.95f, Globals.starCreationInSeconds, 4);
		Assert.InRange(X("StarManager"), -3, 2);
		Globals.currentGameState = 4;
		// In state 4, a ten-second frame adds no star.
		Run("", 10);
		Assert.Equal(2, Globals.count);
		Globals.currentGameState = 0;
		Run("", 5, 22);
		Assert.InRange((int)GameObject.Find("StarManager").GetComponent<Animator>().values["StateId"], 0, 3);
	}

	[Fact]
	public void SatellitesSpawnOnlyInStatesOneAndThreeFasterDownToTwoSeconds() {
		// Two four-second frames in state 0 spawn no satellite.
		Run("", 4, 2);
		Assert.Equal(0, Satellites());
		Globals.currentGameState = 3;
		Run("", 4);
		Assert.Equal(1, Satellites());
		// A satellite clone is placed at the manager's position.
		Assert.Equal(X("SateliteManager"), X("satelite(Clone)"));
		Assert.InRange(X("SateliteManager"), -4, 3);
		Run("", 1);
		Run("", 3.5f);
		Assert.Equal(2, Satellites());
		Run("", 5, 6);
		Run("", 1.9f);
		Assert.Equal(8, Satellites());
		Run("", 0.1f);
		Assert.Equal(9, Satellites());
	}
}
