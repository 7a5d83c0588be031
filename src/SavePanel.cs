/*
 * Offers a paid continue once a run ends. The panel slides in and a bar drains every frame; if the
 * bar empties, the game-over panel slides in and this panel and the game panel are hidden. Paying
 * restores a life, moves the player on, starts the countdown and slides the panel out, and each
 * continue bought raises the next price.
 */
using UnityEngine;
using System.Collections;

public class SavePanel : MonoBehaviour {

	public UIFilledSprite filled_savebar;
	public GameObject gameoverpanel;
	public UILabel label_price;
	public GameObject gamepanel;
	/// <summary>
	/// 购买的次数
	/// </summary>
	public static int savetimes=0;
	

	void OnEnable(){
		transform.localPosition= new Vector3(373,0,0);
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "x", 0,"time",0.5));
		filled_savebar.fillAmount=1;
		SetSavePrice();
		
	}
	void Update(){
		// Each frame takes 0.004 off a full bar, so a full bar lasts about 250 frames.
		if(filled_savebar.fillAmount!=0)
			filled_savebar.fillAmount-=0.004f;
		if(filled_savebar.fillAmount==0){
			gameoverpanel.SetActiveRecursively(true);
			gameoverpanel.transform.localPosition=new Vector3(480,0,0);
            iTween.MoveTo(gameoverpanel, iTween.Hash("islocal", true, "x", 0, "time", 0.5));
			
			gameObject.SetActiveRecursively(false);
			gamepanel.SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// 继续游戏按钮按下的时候
	/// </summary>
	void OnBuyClick(){
		if(GameManager.allcoin>=int.Parse(label_price.text)){
			GameObject.FindWithTag("playmusic").audio.Play();
			savetimes++;
			GameManager.allcoin-=int.Parse(label_price.text);
			GameManager.life++;
			UserController._this.MoveUser();
			iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "x", -373,"time",0.5));
			// Hides only after the half-second slide-out has finished; the bar stops draining meanwhile.
			enabled=false;
			StartCoroutine("SavePanelHide");
			GamePanel._this.Show321();
		}
	}
	/// <summary>
	/// 设置继续游戏按钮上显示的价格
	/// </summary>
	void SetSavePrice(){
		// savetimes is static, so the count is shared by every instance and outlives the panel
		// being hidden; 0 earlier buys cost 5, 1 to 4 cost ten times the count (3 costs 30), and 5
		// or more cost 50.
		if(savetimes==0){
			label_price.text="5";
		}
		else if(savetimes<5){
			label_price.text=(10*savetimes).ToString();
		}
		else if(savetimes>=5){
			label_price.text="50";
		}
		
	}
	IEnumerator SavePanelHide(){
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActiveRecursively(false);
		// Turned back on after hiding so that Update drains the bar again the next time the panel
		// is shown.
		enabled=true;
	}


}
