/*
 * When the player enters this trigger, it shows the sibling explosion, plays the tagged bucket
 * sound and shakes the camera. It then destroys the parent object after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class BucketTrigger : MonoBehaviour 
{
    AudioSource bucketmusic;
	// Use this for initialization
    void Start()
    {
        bucketmusic = GameObject.FindWithTag("bucketmusic").audio;
    }
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
            transform.parent.FindChild("explosion").gameObject.SetActiveRecursively(true);
            bucketmusic.Play();
            SC_shakeCamera.shakeCamera();
            iTween.ShakePosition(GameObject.FindWithTag("MainCamera"), new Vector3(1, 1, 1),1f);
            StartCoroutine("DestroyBucket");
		}
	}

    /// <summary>
    /// The short wait lets the explosion and shake start before the parent is destroyed, and the
    /// explosion child goes with it.
    /// </summary>
    IEnumerator DestroyBucket()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy(transform.parent.gameObject);
    }
}
