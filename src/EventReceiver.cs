/*
 * Each frame, fills an empty event receiver on this object's TweenPosition with the object tagged
 * uiplayer.
 */
using UnityEngine;

public class EventReceiver : MonoBehaviour
{
	private void Update()
	{
		if (base.gameObject.GetComponent<TweenPosition>().eventReceiver == null)
		{
			base.gameObject.GetComponent<TweenPosition>().eventReceiver = GameObject.FindWithTag("uiplayer");
		}
	}
}
