using UnityEngine;
using System.Collections;

/// <summary>
/// The in-game panel: energy bar, buttons, the tilt hint and the 3-2-1 count before the runner goes on.
/// </summary>
public class GamePanel : MonoBehaviour {
	public static GamePanel _this;
	public UIFilledSprite filled_energy;
	public GameObject[] buttons;
	/// <summary>
	/// The tilt hint, shown by trainingtrigger.
	/// </summary>
	public GameObject mobile;
	public UILabel label_321;
	public GameObject savepanel;
	public GameObject gameoverpanel;

	void Awake(){
		_this=this;
	}

	void OnEnable(){
		mobile.SetActiveRecursively(false);
		label_321.gameObject.SetActiveRecursively(false);
	}

	public void Show321(){
		StartCoroutine("Count321");
	}

	IEnumerator Count321(){
		label_321.gameObject.SetActiveRecursively(true);
		for(int i=3;i>0;i--){
			label_321.text=i.ToString();
			yield return new WaitForSeconds(1f);
		}
		label_321.gameObject.SetActiveRecursively(false);
		GameManager.animstate=AnimState.run;
		// Gives back what GameManager.Revive took away.
		filled_energy.collider.enabled=true;
		foreach(GameObject button in buttons){
			button.SetActiveRecursively(true);
		}
		// 3 s rescue, so the runner is not caught again where it died.
		GameManager.issaved=true;
		GameManager.savedstarttime=Time.time;
	}

	/// <summary>
	/// No lives left: the save panel offers to go on.
	/// </summary>
	public void AfterDie(){
		savepanel.SetActiveRecursively(true);
	}

	/// <summary>
	/// The water town is over: the level counts as passed and the game-over panel slides in.
	/// </summary>
	public void ShowJzStats(){
		GameManager.ispassed=true;
		gameoverpanel.SetActiveRecursively(true);
		gameoverpanel.transform.localPosition=new Vector3(480,0,0);
		iTween.MoveTo(gameoverpanel, iTween.Hash("islocal", true, "x", 0, "time", 0.5));
		gameObject.SetActiveRecursively(false);
	}
}
