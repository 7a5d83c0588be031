/*
 * Reveals and starts a hidden animated object once the player comes within range: 200 units for
 * the tag zhujian0 and 900 for zhujian1. When that happens it enables every child renderer, plays
 * the animation and the shared sound, and sets animplayed so this runs only once.
 */
using UnityEngine;

public class zhujian : MonoBehaviour
{
	private bool animplayed;

	private float distance;

	private Transform Player;

	private AudioSource zhujianmusic;

	private void Start()
	{
		this.zhujianmusic = GameObject.FindWithTag("zhujianmusic").audio;
		this.animplayed = false;
		this.Player = GameObject.FindWithTag("Player").transform;
	}

	private void Update()
	{
		// Positive while this object lies ahead of the player along z.
		this.distance = base.transform.position.z - this.Player.position.z;
		if (base.tag == "zhujian0")
		{
			if (this.distance < 200f && !this.animplayed)
			{
				foreach (Transform child in base.transform)
				{
					child.renderer.enabled = true;
				}
				// Animation speed is player speed over 400, so at speed 800 it plays twice as
				// fast.
				base.animation["Take 001"].speed = UserController._this.speed / 400f;
				base.animation.Play();
				this.zhujianmusic.Play();
				this.animplayed = true;
			}
		}
		else if (base.tag == "zhujian1" && this.distance < 900f && !this.animplayed)
		{
			foreach (Transform child in base.transform)
			{
				child.renderer.enabled = true;
			}
			base.animation["Take 001"].speed = UserController._this.speed / 400f;
			base.animation.Play();
			this.zhujianmusic.Play();
			this.animplayed = true;
		}
	}
}
