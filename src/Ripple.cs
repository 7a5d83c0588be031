/*
 * Turns the emission of the "ripple"-tagged particle system on when the player enters this trigger
 * and off when the player leaves it; on the shuimian map it stays on if the player leaves while
 * grounded.
 */
using UnityEngine;

public class Ripple : MonoBehaviour {
	public GameObject ripple;
	public GameObject player;
	void Start () {
		player = GameObject.FindWithTag ("Player");
		ripple = GameObject.FindWithTag ("ripple");
	}
	void OnTriggerEnter(Collider other) { 
		if(other.tag == "Player"){
			if(!ripple.GetComponent<ParticleSystem>().enableEmission)
				ripple.GetComponent<ParticleSystem>().enableEmission = true;
		}
	}
	void OnTriggerExit(Collider other){
		if(other.tag == "Player"){
			if(LevelMap._this.curmaptype == Maptype.shuimian){
				if(!player.GetComponent<CharacterController>().isGrounded)
					ripple.GetComponent<ParticleSystem>().enableEmission = false;
			}
			else {
				ripple.GetComponent<ParticleSystem>().enableEmission = false;
			}
		}
	}
}
