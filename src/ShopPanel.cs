/*
 * Runs the shop screen: the coin balance, stock counts for two consumables, and three upgrades
 * that each have a level from 0 to 5. The levels load from PlayerPrefs in Awake, and every time
 * the panel is shown the labels, level bars and upgrade prices are rebuilt from them. Each buy
 * handler reads its price back from the label text, checks the shared coin total in GameManager,
 * takes the coins and refreshes the labels, so a price label must hold a whole number before its
 * button is clicked.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour {

	/// <summary>
	/// 头部价格文本
	/// </summary>
	public UILabel label_headstartprice;
	/// <summary>
	/// 复活价格文本
	/// </summary>
	public UILabel label_reviveprice;
	/// <summary>
	/// 头部个数
	/// </summary>
	public UILabel label_headstartnum;
	/// <summary>
	/// 复活个数
	/// </summary>
	public UILabel label_revivenum;
	public UILabel label_coin;
	public UILabel label_invisibleprice;
	public UILabel label_attractcoinprice;
	public UILabel label_doublecoinprice;

	/// <summary>
	/// 无敌加速等级数组
	/// </summary>
	public GameObject[] invisibleratebar;
	/// <summary>
	/// 吸金等级数组
	/// </summary>
	public GameObject[] attractcoinratebar;
	/// <summary>
	/// 双倍金等级数组
	/// </summary>
	public GameObject[] doublecoinratebar;

	/// <summary>
	/// 无敌和加速道具的等级
	/// </summary>
	public static int invisibleandspeedrate;
	/// <summary>
	/// 吸金道具的等级
	/// </summary>
	public static int attractcoinrate;
	/// <summary>
	/// 双倍金道具的等级
	/// </summary>
	public static int doublecoinrate;

	/// <summary>
	/// GetInt returns 0 for a key that was never saved, so a new player starts every upgrade at
	/// level 0; note that the first key is named invisiblerate.
	/// </summary>
	void Awake(){
		invisibleandspeedrate=PlayerPrefs.GetInt("invisiblerate");
		attractcoinrate=PlayerPrefs.GetInt("attractcoinrate");
		doublecoinrate=PlayerPrefs.GetInt("doublecoinrate");
		
	}
	
	void OnEnable(){
		//当界面出现时，设置界面
		label_coin.text=GameManager.allcoin.ToString();
		label_headstartnum.text=GameManager.headstartnum.ToString();
		label_revivenum.text=GameManager.revivenum.ToString();
		// Puts the panel at z=-5; the clip range set next is centred on (0,58) and is 480 by 413,
		// in NGUI's clipRange order.
		gameObject.transform.localPosition=new Vector3(0,0,-5);
		//设置窗口
		gameObject.GetComponent<UIPanel>().clipRange=new Vector4(0,58,480,413);
		
		// Rebuilds the bars and prices from the static levels, which may have changed since the
		// panel was last shown.
		SetInvisibleRateBar();
		SetAttractCoinRateBar();
		SetDoubleCoinRateBar();
		
		//设置价格
		SetInvisiblePrice();
		SetAttractCoinPrice();
		SetDoubleCoinPrice();
	}

	/// <summary>
	/// 头部道具的购买按钮
	/// </summary>
	void OnHeadstartBuy(){
		// The price is parsed from the label on every click, and int.Parse throws if the text is
		// not a whole number.
		if(GameManager.allcoin>=int.Parse(label_headstartprice.text)){
			GameManager.headstartnum++;
			GameManager.allcoin-=int.Parse(label_headstartprice.text);
			label_headstartnum.text=GameManager.headstartnum.ToString();
			label_coin.text=GameManager.allcoin.ToString();
		}		
	}
	/// <summary>
	/// 复活道具的购买按钮
	/// </summary>
	void OnReviveBuy(){
		// Follows the same steps as the head-start buy, but changes the coins before the counter.
		if(GameManager.allcoin>=int.Parse(label_reviveprice.text)){
			GameManager.allcoin-=int.Parse(label_reviveprice.text);
			label_coin.text=GameManager.allcoin.ToString();
			GameManager.revivenum++;
			label_revivenum.text=GameManager.revivenum.ToString();
			
		}
	}
	/// <summary>
	/// 无敌加速道具购买的时候按扭执行
	/// </summary>
	void OnInvisibleBuy(){
		Debug.Log(invisibleandspeedrate);
		// The level check lets a buy go through at levels 0 to 4, so after five buys the level
		// stays at 5 and the button does nothing.
		if(GameManager.allcoin>=int.Parse(label_invisibleprice.text) &&invisibleandspeedrate<=4){
			GameManager.allcoin-=int.Parse(label_invisibleprice.text);
			label_coin.text=GameManager.allcoin.ToString();
			invisibleandspeedrate++;
			SetInvisibleRateBar();
			//购买完以后设置价格
			SetInvisiblePrice();
			
		}
	}
	/// <summary>
	/// 吸金道具购买的时候按扭执行
	/// </summary>
	void OnAttractCoinBuy(){
		// Uses the same coin check and level cap as the invisible upgrade.
		if(GameManager.allcoin>=int.Parse(label_attractcoinprice.text) && attractcoinrate<=4){
			GameManager.allcoin-=int.Parse(label_attractcoinprice.text);
			label_coin.text=GameManager.allcoin.ToString();
			attractcoinrate++;
			SetAttractCoinRateBar();
			
			//购买完设置价格
			SetAttractCoinPrice();
			
		}
	}
	/// <summary>
	/// 双金道具购买的时候按扭执行
	/// </summary>
	void OnDoubleCoinBuy(){
		if(GameManager.allcoin>=int.Parse(label_doublecoinprice.text)&&doublecoinrate<=4){
			GameManager.allcoin-=int.Parse(label_doublecoinprice.text);
			label_coin.text=GameManager.allcoin.ToString();
			doublecoinrate++;
			SetDoubleCoinRateBar();
			
			//购买完设置价格
			SetDoubleCoinPrice();
			
		}
	}
	/// <summary>
	/// 设置无敌加速道具的等级条,即每次购买控制哪些等级条显示
	/// </summary>
	void SetInvisibleRateBar(){
		// Lights the first bars up to the level count and hides the rest, so level 2 lights bars 0
		// and 1. The loop always touches five entries, so the array needs at least five.
		for(int i=0;i<5;i++){
			if(i<invisibleandspeedrate){
				invisibleratebar[i].SetActiveRecursively(true);
			}else{
				invisibleratebar[i].SetActiveRecursively(false);
			}
			
		}
	}
	/// <summary>
	/// 设置吸金道具的等级条
	/// </summary>
	void SetAttractCoinRateBar(){
		// Uses the same five-slot rule as the invisible bars.
		for(int i=0;i<5;i++){
			if(i<attractcoinrate){
				attractcoinratebar[i].SetActiveRecursively(true);
			}else{
				attractcoinratebar[i].SetActiveRecursively(false);
			}
		}
	}
	/// <summary>
	/// 设置双倍道具的等级条
	/// </summary>
	void SetDoubleCoinRateBar(){
		for(int i=0;i<5;i++){
			if(i<doublecoinrate){
				doublecoinratebar[i].SetActiveRecursively(true);
			}else{
				doublecoinratebar[i].SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// 设置无敌加速道具的价格
	/// </summary>
	void SetInvisiblePrice(){
		// Sets the price for the current level: level 0 costs 1000, level 1 costs 5000, and levels
		// 2 to 4 cost 10000, 15000 and 20000. Level 5 matches no branch, so the label keeps its
		// last price.
		if(invisibleandspeedrate==0){
			label_invisibleprice.text="1000";
		}else if(invisibleandspeedrate==1){
			label_invisibleprice.text="5000";
		}else if(invisibleandspeedrate==2){
			label_invisibleprice.text="10000";
		}else if(invisibleandspeedrate==3){
			label_invisibleprice.text="15000";
		}else if(invisibleandspeedrate==4){
			label_invisibleprice.text="20000";
		}
		
	}
	/// <summary>
	/// 设置吸金道具的价格
	/// </summary>
	void SetAttractCoinPrice(){
		// Follows the same price ladder as the invisible upgrade.
		if(attractcoinrate==0){
			label_attractcoinprice.text="1000";
		}else if(attractcoinrate==1){
			label_attractcoinprice.text="5000";
		}else if(attractcoinrate==2){
			label_attractcoinprice.text="10000";
		}else if(attractcoinrate==3){
			label_attractcoinprice.text="15000";
		}else if(attractcoinrate==4){
			label_attractcoinprice.text="20000";
		}
		
	}
	/// <summary>
	/// 设置双金道具的价格
	/// </summary>
	void SetDoubleCoinPrice(){
		if(doublecoinrate==0){
			label_doublecoinprice.text="1000";
		}else if(doublecoinrate==1){
			label_doublecoinprice.text="5000";
		}else if(doublecoinrate==2){
			label_doublecoinprice.text="10000";
		}else if(doublecoinrate==3){
			label_doublecoinprice.text="15000";
		}else if(doublecoinrate==4){
			label_doublecoinprice.text="20000";
		}
		
	}
}
