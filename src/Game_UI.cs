using UnityEngine;

/// <summary>
/// Sits on StartPanel's anchor with the title characters, and starts a run.
/// </summary>
public class Game_UI : MonoBehaviour {
	public static Game_UI _this;
	public GameObject[] UIPlayers;

	public CharacterType GetCharacterType(int index){
		return (CharacterType)index;
	}

	public void InitGame(){
		CharacterManager.uiplayer.SetActiveRecursively(false);
		StartPanel._this.gamepanel.SetActiveRecursively(true);
		// The player carries one model per character, named after it. Only the selected one runs.
		foreach(Transform model in UserController._this.transform){
			bool selected = model.name == CharacterManager.selectedcharacter.ToString();
			model.gameObject.SetActiveRecursively(selected);
			if(selected){
				UserController._this.anim = model.animation;
			}
		}
		GameManager._this.InitUserPos();
		GameManager._this.InitMap();
		GameManager._this.ResetStats();
		GameManager.gamestarttime = Time.time;
		GameManager.ingame = true;
		GameManager.animstate = AnimState.run;
		GameObject.FindWithTag("mainmenumusic").audio.Stop();
		GameObject.FindWithTag("bgmusic").audio.Play();
	}
}
