/*
 * Drives the start screen and the character shown on it. Awake caches Game_UI from the anchor
 * object, and Start and OnEnable then use that cache: both hide every UI character and turn on the
 * one at the saved selectedcharacterindex. Start also publishes this instance and loads the
 * selected and owned characters from PlayerPrefs into CharacterManager.
 */
using UnityEngine;
using System.Collections;

public class StartPanel : MonoBehaviour {
	/// <summary>
	/// 退出游戏的界面
	/// </summary>
	public GameObject exitpanel;
	public GameObject selectpanel_bg;
	public GameObject selectpanel_clip;
	public GameObject gamepanel;
	public static StartPanel _this;
	public GameObject anchor;

	void Start(){
		_this=this;
		for(int i=0;i<Game_UI._this.UIPlayers.Length;i++){
			Game_UI._this.UIPlayers[i].SetActiveRecursively(false);
		}
		// A missing key reads as 0, so the first character is the default; the saved index must
		// fall within UIPlayers.
		CharacterManager.uiplayer = Game_UI._this.UIPlayers[PlayerPrefs.GetInt("selectedcharacterindex")];
		CharacterManager.uiplayer.SetActiveRecursively(true);
		CharacterManager.selectedcharacter=Game_UI._this.GetCharacterType(PlayerPrefs.GetInt("selectedcharacterindex"));
		
		for(int i=0;i<CharacterManager.characterowned.Length ;i++ ){
			// Each owned slot i is loaded from the key characterowned+i and mapped to a character
			// type through Game_UI.
			CharacterManager.characterowned[i]=Game_UI._this.GetCharacterType(PlayerPrefs.GetInt("characterowned"+i));
		}
		
		

	}
	
	void Awake(){
		Game_UI._this=anchor.GetComponent<Game_UI>();
		
	}

	void OnEnable(){
		for(int i=0;i<Game_UI._this.UIPlayers.Length;i++){
			//当界面显示的时候，将所有操作人物都设置为不激活
			Game_UI._this.UIPlayers[i].SetActiveRecursively(false);
		}
		//将设定好的人物设置为激活
		Game_UI._this.UIPlayers[PlayerPrefs.GetInt("selectedcharacterindex")].SetActiveRecursively(true);
		//设置相应的人物动作
		Game_UI._this.UIPlayers[PlayerPrefs.GetInt("selectedcharacterindex")].animation.CrossFade("UIIdle");
		
		
	}
	/// <summary>
	/// 游戏开始时
	/// </summary>
	void OnPlayClick(){
		// A tween with zero time puts the panel at x=-480 at once, before the panel is turned off.
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "x", -480, "time", 0d));
		gameObject.SetActiveRecursively(false);
		//初始游戏
		Game_UI._this.InitGame();
		
		
	}
	/// <summary>
	/// 延时隐藏游戏开始界面
	/// </summary>
	IEnumerator HideStartPanel(){
		yield return new WaitForSeconds(0.5f);
	
		
	
		gameObject.SetActiveRecursively(false);
		
		
		
		
	}

	void OnExitPlay(){
		Game_UI._this.UIPlayers[PlayerPrefs.GetInt("selectedcharacterindex")].SetActiveRecursively(false);
		exitpanel.SetActiveRecursively(true);
		// The exit panel starts at x=480 and slides to x=0 over half a second, while the banner ad
		// is closed and destroyed.
		exitpanel.transform.localPosition=new Vector3(480,0,-5);
        iTween.MoveTo(exitpanel, iTween.Hash("islocal", true, "x", 0, "time", 0.5));
		Adunion4Unity.Instance.closeBannerAd();
		Adunion4Unity.Instance.destroy();
        Debug.LogError("j");
		
	}
	public void PlaySound(){
		GameObject.FindWithTag("zhujianmusic").audio.Play();
	}
}
