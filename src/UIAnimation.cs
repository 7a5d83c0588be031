/*
 * Drives the UI character's jump and idle animations and plays the start-screen sound. The
 * collider found by tag in Start is turned off in OnGamenameShow, so Start has to run first.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour {

	/// <summary>
	/// 与人物奔跑的场景重叠的碰撞体
	/// </summary>
	private Collider bgcollider;
	// Use this for initialization
	void Start () {
		bgcollider=GameObject.FindWithTag("bgcollider").collider;
	}

	void OnStatsShow () {
		//让人物执行跳动的动画
		animation.Play("UIJump");

		// Sample applies the jump's pose at once, and the queued idle then fades in after the jump
		// ends.
		animation.Sample();

		animation.CrossFadeQueued("UIIdle");
		StartPanel._this.PlaySound();
	}
	void Update(){
		//动画编辑器中不希望执行动画，执行动画，容易导致人物定位不正
		animation.Sample();
	}
	void OnGamenameShow(){
		//当游戏名出现的时候，设置碰撞体失效
		bgcollider.enabled=false;
		StartPanel._this.PlaySound();
	}



}
