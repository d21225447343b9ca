/*
 * Spawns a star prefab at this object's position on a timer, in every game state except 4. Every 5
 * s it either moves to a random x, while the interval is above 1 s, or sets a random animator
 * StateId from 0 to 3. It then shortens the interval by 0.05 s when the star-count bands allow and
 * publishes it to Globals.starCreationInSeconds.
 */
using System;
using UnityEngine;

public class StarManager : MonoBehaviour {

    public GameObject prefab;

	private float starTime, starCreatSpeed = 2f;
	Animator  anim;
	private float AItime = 0;
	private int randState;
	public AudioClip fondoCalmado, audioBGFast, alienBG00;
	private GameObject tito;
	private AudioSource audioSource1;
	bool prevbossfight  = false;
	private GameObject starObject;
    
    void Start () 
    {
		anim = GetComponent<Animator>(); 
		tito = GameObject.Find("titowalkomgzomglol_0");
		audioSource1 = tito.GetComponent<AudioSource>();
    }

	void Update () {
		//current state: lose -> no spawn star
		if (Globals.currentGameState == 4) return;

		starTime += Time.deltaTime;
		AItime += Time.deltaTime;
		if (starTime >= starCreatSpeed) { //if timmer is in certain amount then create star
			starObject= (GameObject) Instantiate (prefab, transform.position, Quaternion.identity);
			Globals.count++;
			starTime = 0;
		}
		if (AItime >= 5) {
			if(starCreatSpeed <= 1)
			{
				randState= UnityEngine.Random.Range (0, 4);
				anim.SetInteger ("StateId", randState);
			}
			else
			{
				// The integer Range gives x from -3 to 2.
				transform.position = new Vector3 (UnityEngine.Random.Range (-3, 3), transform.position.y, transform.position.z);
			}
			// The bands overlap: for any count below 200 the fourth clause holds, so the interval
			// can fall to about 0.25 s. Above 200 the floor is 0.15 s, and at exactly 200 no
			// clause matches.
			if((Globals.StarCounter < 50 && starCreatSpeed > 1.5f)
				|| (Globals.StarCounter < 100 && starCreatSpeed > 1f)
				|| (Globals.StarCounter < 150 && starCreatSpeed > 0.5f)
				|| (Globals.StarCounter < 200 && starCreatSpeed > 0.25f)
				|| (Globals.StarCounter > 200 && starCreatSpeed > 0.15f))
			{
				starCreatSpeed -= 0.05f;  
				Globals.starCreationInSeconds = starCreatSpeed;
			}

			AItime =0;
		}
		prevbossfight = Globals.bossfight;
	}

}
