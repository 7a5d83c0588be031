using UnityEngine;

/// <summary>
/// Hidden at start; BucketTrigger turns it back on when the player hits the barrel.
/// </summary>
public class explosion : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        gameObject.SetActiveRecursively(false);
	}
}
