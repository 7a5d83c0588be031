/*
 * Runs the shop card for character slot 0, boy11. OnEnable shows the select button if the slot is
 * owned and the selected badge if it is the current character. Buying takes coins and marks slot 0
 * as owned, and selecting makes boy11 current.
 */
using UnityEngine;

public class select1 : MonoBehaviour {

	public GameObject button_buy;
	public UILabel label_price;
	public GameObject button_select;
	public GameObject button_selected;
	public UILabel label_coin;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable(){
		label_coin.text=GameManager.allcoin.ToString();
		
		
		button_select.SetActiveRecursively(false);
		button_selected.SetActiveRecursively(false);
		if(CharacterManager.characterowned[0]==CharacterType.boy11){
			button_select.SetActiveRecursively(true);
		}if(CharacterManager.selectedcharacter==CharacterType.boy11){
			button_selected.SetActiveRecursively(true);
		}
		
		
	}
	
	// Update is called once per frame

	void Update () {
		// Both buttons can be on after OnEnable, and this turns the badge back into a select
		// button only once the current character has moved elsewhere.
		if(button_selected.active&&CharacterManager.selectedcharacter!=CharacterType.boy11){
			button_selected.SetActiveRecursively(false);
			button_select.SetActiveRecursively(true);
		}
		
	}
		
	void OnBuyClick(){
		if(GameManager.allcoin>=int.Parse(label_price.text)){
			//如果人物能够购买，将人物文本设置为条可以选择
			button_select.SetActiveRecursively(true);
			//游戏的金币减少
			GameManager.allcoin-=int.Parse(label_price.text);
			label_coin.text=GameManager.allcoin.ToString();
			//将买到的人物存储
			CharacterManager.characterowned[0]=CharacterType.boy11;
			
			
		}
		
	}
	void OnSelectClick(){
		//点击可移动时，设置为选中状态
		button_selected.SetActiveRecursively(true);
		//设置选中的人物
		CharacterManager.selectedcharacter=CharacterType.boy11;
		// The start screen reads index 0 back to choose UIPlayers[0] and its character type, so
		// this index must match the slot used in characterowned.
		PlayerPrefs.SetInt("selectedcharacterindex",0);
		
		
	}
	
}
