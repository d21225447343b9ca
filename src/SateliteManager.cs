/*
 * Spawns satellites only in game states 1 and 3. The interval starts at 4 s and drops by 0.5 s
 * every 5 s, down to 2 s. After each spawn, the spawner jumps to a random x and the new satellite
 * is moved there.
 */
using System;
using UnityEngine;

public class SateliteManager : MonoBehaviour {

	private float sateliteTime;
	public GameObject prefab2;
	private float sateliteCreationInSeconds;
	private float maxSateliteCreationInSeconds = 4;
	private float minSateliteCreationInSeconds = 2;
	private float AItime = 0;

	private bool previousBossFightValue  = false;

	// Use this for initialization
	void Start () {
		sateliteCreationInSeconds = maxSateliteCreationInSeconds;
	}

	// Update is called once per frame
	void Update () {

		if (Globals.currentGameState != 3 && Globals.currentGameState != 1) return;

		AItime += Time.deltaTime;
		sateliteTime += Time.deltaTime;

		if (sateliteTime >= sateliteCreationInSeconds) {
			GameObject newSatelite =(GameObject) Instantiate (prefab2, transform.position, Quaternion.identity);
			// The integer overload excludes the upper bound, so x is one of -4 to 3.
			transform.position = new Vector2 (UnityEngine.Random.Range (-4, 4), transform.position.y);
			newSatelite.transform.position = transform.position;
			sateliteTime = 0;
		}
		if (AItime >= 5) {
			if(sateliteCreationInSeconds > minSateliteCreationInSeconds)
			{
				sateliteCreationInSeconds -= 0.5f;
			}
			AItime =0;
		}
		previousBossFightValue = Globals.bossfight;
	}
}
