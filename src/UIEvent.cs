/*
 * Draws Exit and Resume buttons: Exit quits the application, and Resume moves the player 200 units
 * forward along z.
 */
using UnityEngine;

public class UIEvent : MonoBehaviour {

	GameObject Player;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Looked up each frame, so Resume acts on whichever object currently has the "Player" tag.
		Player = GameObject.FindWithTag ("Player");
	}
	void OnGUI(){
		if(GUI.Button (new Rect(350, 350, 100, 100), "Exit")){
			Application.Quit ();
		}
		if(GUI.Button (new Rect(200, 350, 100, 100), "Resume")){			
			Vector3 origin = Player.transform.position;
			Player.transform.position = new Vector3(origin.x, origin.y, origin.z + 200);
		}
	}
}
