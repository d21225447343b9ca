/*
 * Drives the player character from touch input and reacts to laser beams and aliens, sharing game
 * state through Globals. Each frame, stationary touches in the lower-left or lower-right quarter
 * of the screen set axisvalue to -1 or 1, and any ended touch sets it to 0. That value then drives
 * the animator, clamped horizontal movement, parallax scrolling of the sky and grass objects, and
 * sprite facing. Trigger callbacks set a laser flag that Update reads and then clears, and that
 * flag flips gravity. A green laser drains stars, and touching an alien starts a death pause and a
 * scene fade. A single touch also handles pause and music mute, and OnGUI draws the pause overlay.
 */
using System;
using UnityEngine;
using System.Collections;

public class Movimientotito : MonoBehaviour {
	
	public float x, y;
	public float speed = 1.3f;
	Animator anim;
	public float rotate;
	public GUITexture leftTexture, rightTexture;
	public GUIText lifecountertext;
	/// <summary>
	/// Holds -1, 0 or 1 and keeps its last value between frames until a new touch changes it.
	/// </summary>
	public float axisvalue;
	private GameObject background, grassyplains, alienZOMG, starcountertext;
	public GameObject pauseButton;
	public GameObject muteButton, unmuteButton;
	bool pausedGame, isMusicMuted;
	private string[] hitSFXNames = new string[2];
	private string[] warningSFXNames = new string[2];
	public Font pauseFont;
	public bool waitActive;
	/// <summary>
	/// Set by the trigger callbacks, read once in Update, then cleared there.
	/// </summary>
	private bool isTouchingLazerBeam;
	/// <summary>
	/// starsBeforeStolen is the star count when a beam was entered; stealing stops near a quarter
	/// of it.
	/// </summary>
	public int starsStolenCounter, starsBeforeStolen;
	private float preVolumen;

	// Use this for initialization
	void Start () {
		anim= GetComponent<Animator>(); //for tito
		Globals.Lifecounter = 3;
		background = GameObject.Find("sky"); //find by unique identifyer
		grassyplains = GameObject.Find("grass"); //find by unique identifyer
		alienZOMG = GameObject.Find("alien2_0");
		starcountertext = GameObject.Find("Starcounter");
		// Integer division comes before rounding, so a 720 px wide screen gives 720/7 = 102.
		starcountertext.guiText.fontSize = Mathf.RoundToInt(Screen.width/7);
		GameObject obj= GameObject.Find("TopScore");
		obj.guiText.fontSize = Mathf.RoundToInt(Screen.width/12);
		obj.GetComponent<GUIText> ().text = "TopScore: " + Globals.TopScore.ToString ();
		GameObject obj2 = GameObject.Find("Lifecounter");
		obj2.guiText.fontSize = Mathf.RoundToInt(Screen.width/5);
		hitSFXNames= new string[] {"SFX/aaagghhh","SFX/ooowwww"};
		warningSFXNames= new string[] {"SFX/watchout","SFX/becarefull"};
		// The counter reads as current stars over the boss threshold at
		// Globals.nextScoreForBossIdx.
		starcountertext.GetComponent<GUIText>().text = Globals.StarCounter.ToString() + "/" + Globals.scoreForBoss[Globals.nextScoreForBossIdx];
		Globals.currentGameState = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While paused, input is ignored but axisvalue keeps its last value.
		if(!pausedGame) {
			foreach(Touch touch in Input.touches)
			{
				// Only Stationary touches count, so a moving finger leaves axisvalue unchanged,
				// and a touch at exactly x = 0 or x = width/2 matches neither side.
				if(touch.phase == TouchPhase.Stationary && touch.position.x > 0 && touch.position.x < Screen.width/2 && touch.position.y < Screen.height/2)
				{
					axisvalue =  -1;
				}

				if(touch.phase == TouchPhase.Stationary && touch.position.x > Screen.width/2 && touch.position.x < Screen.width && touch.position.y < Screen.height/2)
				{
					axisvalue = 1;
				}

				// Any ended touch stops movement, including a tap on the pause or mute buttons.
				if(touch.phase == TouchPhase.Ended)
				{
					axisvalue =  0;
				}
			}
		}

		//update animation
		if (Globals.titohit) {
			anim.SetBool("Hit", true); //switch bool <--- actualmente no se si se usa
			// The hit flag is consumed, so the Hit parameter is true for a single frame per hit.
			Globals.titohit = false; //actualiza estado
		} else {
			anim.SetBool("Hit", false);
			anim.SetFloat ("Speed", Mathf.Abs (axisvalue));
		}


		// With speed 1.3 at 60 fps this moves about 0.022 units per frame. Flipping localScale
		// below does not change transform.right, so the sign of axisvalue alone sets the
		// direction.
		transform.position += transform.right * axisvalue * Time.deltaTime* speed; // update de posicion tito f(speed) = delta V


		//limit movement
		if (transform.position.x >= 3) {
			transform.position = new Vector2(3, transform.position.y);
		}
		if (transform.position.x <= -3) {
			transform.position = new Vector2(-3, transform.position.y);
		}

		//background posiotion.
		background.transform.position = new Vector2(background.transform.position.x - axisvalue*0.005f, background.transform.position.y);
		// Both layers shift per frame rather than per second, and the grass moves twice as far as
		// the sky, e.g. 0.01 against 0.005 when axisvalue is 1.
		grassyplains.transform.position = new Vector2(grassyplains.transform.position.x - axisvalue*0.01f, grassyplains.transform.position.y);
		//limit backfround movement
		if (grassyplains.transform.position.x >= 0.5f) {
			grassyplains.transform.position = new Vector2(0.5f, grassyplains.transform.position.y);
		}
		if (grassyplains.transform.position.x <= -0.5f) {
			grassyplains.transform.position = new Vector2(-0.5f, grassyplains.transform.position.y);
		}

		//sky 
		if (background.transform.position.x >= 0.25f) {
			background.transform.position = new Vector2(0.25f, background.transform.position.y);
		}
		if (background.transform.position.x <= -0.25f) {
			background.transform.position = new Vector2(-0.25f, background.transform.position.y);
		}

		//Basically parches para rotar horizontlmente los assets
		if (axisvalue<0) {
			// When axisvalue is 0 neither branch runs, so the character keeps its last facing.
			transform.localScale = new Vector2(-1, 1);
		}
		if (axisvalue>0) {
			transform.localScale = new Vector2(1, 1);
		}

		//implementar stop
		if (pausedGame) {
			// This must run before the waitActive check below, which can override it to 0 during
			// the death pause.
			Time.timeScale = 0;
		} else{
			Time.timeScale = 1;
		}

		if(Globals.pauseOnDeath)
		{
			// A new Wait is started on every frame the flag stays set, and each Wait clears the
			// flag when it ends.
			StartCoroutine(Wait(1.0f));
		}
		if(waitActive)
		{
			Time.timeScale = 0;
		}
		if(isTouchingLazerBeam)
		{
			// Negative gravity lifts the body while a beam is touched.
			rigidbody2D.gravityScale = -20;
		}
		else
		{
			rigidbody2D.gravityScale = 20;
		}
		// Cleared every frame. OnTriggerStay2D sets it again on each physics step while a laser beam
		// overlaps.
		isTouchingLazerBeam = false;

		//Botones de mobil
		if( Input.touchCount == 1 )
		{
			// Converts the touch to world space so it can be tested against the button colliders.
			Vector3 temp = Camera.main.ScreenToWorldPoint( Input.GetTouch(0).position );
			Vector2 touchLocation = new Vector2(temp.x,temp.y);
			// When paused, any ended touch resumes; the else-if keeps a tap on the pause button
			// from pausing again in the same frame.
			if( Input.GetTouch(0).phase == TouchPhase.Ended && pausedGame)
			{
				pausedGame = false;
			}
			else if( Input.GetTouch(0).phase == TouchPhase.Ended && pauseButton.collider2D == Physics2D.OverlapPoint(touchLocation)) {
				
				pausedGame = !pausedGame;
				
			}
			// A tap on unmuteButton saves the current volume and silences it; a tap on muteButton
			// restores that saved volume. Afterwards only one of the two buttons is shown.
			if( Input.GetTouch(0).phase == TouchPhase.Ended && unmuteButton.collider2D == Physics2D.OverlapPoint(touchLocation))
			{
				preVolumen = audio.volume;
				audio.volume = 0;
				isMusicMuted = true;
			}
			if(Input.GetTouch(0).phase == TouchPhase.Ended && muteButton.collider2D == Physics2D.OverlapPoint(touchLocation))
			{
				audio.volume = preVolumen;
				isMusicMuted = false;
			}
			muteButton.SetActive(isMusicMuted);
			unmuteButton.SetActive(!isMusicMuted);
		}
	}

	//Pausa
	void OnGUI() {
		if(pausedGame)
		{
			// Covers the whole screen with the Globals.MakeTex texture in 80% opaque black, under
			// the centred text.
			GUI.DrawTexture(new Rect(0f,0f,Screen.width, Screen.height), Globals.MakeTex(1,1,new Color(0f,0f,0f,0.8f)));
			GUIStyle style = new GUIStyle();
			style.fontSize = 64;
			style.font = pauseFont;
			style.normal.textColor =  Color.white ;
			style.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(0f,0f,Screen.width, Screen.height), "PAUSED\n\nTouch Anywhere\nTo\nContinue", style);
		}
	}

	/// <summary>
	/// Leaving any trigger restores normal gravity and resets the flag and the per-beam steal
	/// count.
	/// </summary>
	void OnTriggerExit2D(Collider2D other)
	{
		rigidbody2D.gravityScale = 20;
		isTouchingLazerBeam = false;
		starsStolenCounter = 0;
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if(other.gameObject.tag == "LazerBeam") isTouchingLazerBeam = true;
		if(other.name == "LazerGreen" &&  Globals.StarCounter > 0 )
		{
			// Removes one star per physics step while the count is above 25% of the count at
			// entry. For example, 40 stars at entry stop at 10, because 10 > 10 is false.
			if(Globals.StarCounter> starsBeforeStolen * 0.25f)
			{
				Globals.StarCounter --;
				starsStolenCounter++;
			}
			rigidbody2D.gravityScale = -20;
			// The counter briefly shows the bare count, larger and in red. Every step here starts
			// another WaitText, and each one later restores the normal display.
			starcountertext.GetComponent<GUIText>().text = Globals.StarCounter.ToString();
			starcountertext.guiText.fontSize = Mathf.RoundToInt(Screen.width/5);
			starcountertext.guiText.color = Color.red;
			StartCoroutine(WaitText(2.0f));
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		// Any trigger entry consumes the alien laser hit flags and plays the sound once.
		if (Globals.alienLazerHit || Globals.alienLazerHit2)
		{
			AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("SFX/aaah1"), Vector3.zero);
			Globals.alienLazerHit = Globals.alienLazerHit2 = false;
		}
		if(other.gameObject.tag == "LazerBeam")
		{
			rigidbody2D.gravityScale = -20;
			isTouchingLazerBeam = true;
			// Snapshot taken on entry that sets the floor for stealing in OnTriggerStay2D.
			starsBeforeStolen = Globals.StarCounter;
		}

		if (other.gameObject.name == "alien1_0" || other.gameObject.name == "alien2_0"){
			//paused
			Globals.pauseOnDeath = true;
			AutoFade.LoadLevel ("Gameoverscene", 0.1f, 0.5f, Color.black);
		}
	}

	IEnumerator Wait(float seconds)
	{
		waitActive = true;
		// Uses wall-clock time instead of scaled time, so it keeps counting while Time.timeScale
		// is 0.
		DateTime timeToShowNextElement = DateTime.Now.AddSeconds(seconds);
		while(DateTime.Now < timeToShowNextElement)
		{
			yield return null;
		}
		waitActive = false;
		// Restores time and clears the death pause so Update stops starting new waits.
		Time.timeScale = 1;
		Globals.pauseOnDeath = false;
	}

	IEnumerator WaitText(float seconds)
	{
		DateTime timeToShowNextElement = DateTime.Now.AddSeconds(seconds);
		while(DateTime.Now < timeToShowNextElement)
		{
			yield return null;
		}
		// Returns the counter to its normal colour, size and current/threshold format.
		starcountertext.guiText.color = Color.white;
		starcountertext.guiText.fontSize = Mathf.RoundToInt(Screen.width/7);
		starcountertext.GetComponent<GUIText>().text = Globals.StarCounter.ToString() + "/" + Globals.scoreForBoss[Globals.nextScoreForBossIdx];
	}
}
