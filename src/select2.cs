/*
 * Runs the shop card for character slot 1, boy12, the same way as the other cards. OnEnable sets
 * the select button from ownership and the selected badge from the current character, and Update
 * turns the badge back into select once another card is chosen.
 */
using UnityEngine;

public class select2 : MonoBehaviour {
	public GameObject button_buy;
	public UILabel label_price;
	public GameObject button_select;
	public GameObject button_selected;
	public UILabel label_coin;

	// Use this for initialization
	void Start () {
	
	}
	void OnEnable(){
		
		button_select.SetActiveRecursively(false);
		button_selected.SetActiveRecursively(false);
		if(CharacterManager.characterowned[1]==CharacterType.boy12){
			button_select.SetActiveRecursively(true);
		}if(CharacterManager.selectedcharacter==CharacterType.boy12){
			button_selected.SetActiveRecursively(true);
		}
		
		
	}
	
	void Update () {
		if(button_selected.active&&CharacterManager.selectedcharacter!=CharacterType.boy12){
			button_selected.SetActiveRecursively(false);
			button_select.SetActiveRecursively(true);
		}
		
	}
		
	void OnBuyClick(){
		// Buying marks slot 1 as owned in CharacterManager only; this method writes nothing to
		// PlayerPrefs.
		if(GameManager.allcoin>=int.Parse(label_price.text)){
			//如果人物能够购买，将人物文本设置为条可以选择
			button_select.SetActiveRecursively(true);
			//游戏的金币减少
			GameManager.allcoin-=int.Parse(label_price.text);
			label_coin.text=GameManager.allcoin.ToString();
			//将买到的人物存储
			CharacterManager.characterowned[1]=CharacterType.boy12;
			
			
		}
		
	}
	void OnSelectClick(){
		//点击可移动时，设置为选中状态
		button_selected.SetActiveRecursively(true);
		//设置选中的人物
		CharacterManager.selectedcharacter=CharacterType.boy12;
		// The start screen reads index 1 back to show UIPlayers[1], so it must match slot 1 of
		// characterowned.
		PlayerPrefs.SetInt("selectedcharacterindex",1);
		
		
	}
	
}
