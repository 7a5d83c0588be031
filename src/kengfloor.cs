using UnityEngine;

public class kengfloor : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        // After a save or head start the pit floor is solid and visible, so the runner can cross
        // it.
        if (GameManager.issaved||GameManager.isheadstart)
        {
            collider.isTrigger = false;
            renderer.enabled = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
