using UnityEngine;

public class SplashScreen : MonoBehaviour {

    // Use this for initialization
    void Start () {
	    // As soon as the splash scene starts, it fades to Mainmenu.
	    AutoFade.LoadLevel ("Mainmenu",4, 1, Color.black);
	}
}
