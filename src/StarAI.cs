using UnityEngine;

public class StarAI : MonoBehaviour {

	public GameObject StarManager;
	private float posX, posY;
	Animator anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		StarManager = GameObject.Find("StarManager");
		// Writes StarManager's own x and y back, so its position does not change.
		StarManager.transform.position = new Vector2(StarManager.transform.position.x, StarManager.transform.position.y );
	}
	
	// Update is called once per frame
	void Update () {

	}
}
