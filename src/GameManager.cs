/*
 * Holds the run's shared state in static fields that other scripts read and set, and loads saved
 * progress and power-up upgrade levels from PlayerPrefs when it starts. Each frame, while a run is
 * active and not paused, Update checks every power-up flag against its start time, which other
 * code sets. It applies each effect to the player's materials, the "zhangai" obstacle colliders
 * and the "kengfloor" objects, and undoes it once on expiry. The *cleared counters make that undo
 * run a single time: expiry sets one to 0, and the cleanup block runs and increments it. Distance,
 * score and play time are recomputed after the power-ups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	public static bool isrestart;
	public static bool ispassed;
	public static int attractcointimes = 0;
	public static int invisibletimes = 0;
	public static int doublecointimes = 0;
	public static int revivetimes = 0;
	public static int headstarttimes = 0;
	public static float doublecoinstartpos;
	float DoubleCoinDistance;
	float doubledis;
	public static AnimState animstate;
	public static int jumpstarted;
	public GameObject MagnetEffect;
	public static bool ispaused;
	public static bool istrainingpaused;
	public static float trainingpausedtime;
	public static bool ingame;
	/// <summary>
	/// Set in Start, so other scripts can reach this instance through it only after Start has run.
	/// </summary>
	public static GameManager _this;
	public GameObject Player;
	public Material invisiblematerial;
	public Material visiblematerial;
	public Material invisiblematerial1;
	public Material invisiblematerial2;
	public Material originmaterial;
	public GameObject smokeEmitter;
	public static int headstartnum;
	public static int revivenum;
	
	public static bool isattractcoin = false;
	public static bool isinvisibleandspeed = false;
	public static bool isdoublecoin = false;
	public static bool issaved = false;
	public static bool isheadstart = false;
	public static bool isrevive = false;
	public static bool isenergy = false;
	
	public static bool iswarning = false;
	
	public static float doublecoinstarttime = 0;
	public static float attractcoinstarttime = 0;
	public static float invisibleandspeedstarttime = 0;
	public static float savedstarttime = 0;
	public static float headstartstarttime = 0;
	public static float revivestarttime = 0;
	public static float energystarttime = 0;
	/// <summary>
	/// Default value until ResetStats picks one from the selected character.
	/// </summary>
	public static int life = 3;
	public static int score = 0;
	public static int distance = 0;
	public static int juanzhou = 0;
	public static int coin = 0;
	public static int allcoin;
	public static int maxcoin;
	public static int maxdistance;
	public static int maxscore;
	
	Color origincolor;
	public static int lap;
	Vector3 initpos;
	public static float gamestarttime;
	public static float playtime;
	public static float pausedtime;
	Transform playertrans;
	/// <summary>
	/// 0 means the matching effect has just ended and its cleanup is due; any value above 0 means
	/// cleanup is done.
	/// </summary>
	public static int attractcoincleared,doublecoincleared,invisiblecleared,savedcleared,headstartcleared,revivecleared,energycleared;
	void Start() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// A saved "passed" value of 0, or none, leaves ispassed false, which stops Invisible from
		// swapping the player's materials.
		if (PlayerPrefs.GetInt ("passed", 0) == 0) {
			ispassed = false;
		} else {
			ispassed = true;
		}
		doublecointimes = PlayerPrefs.GetInt ("doublecointimes", 0);
		invisibletimes = PlayerPrefs.GetInt ("invisibletimes", 0);
		attractcointimes = PlayerPrefs.GetInt ("attractcointimes", 0);
		revivetimes = PlayerPrefs.GetInt ("revivetimes", 0);
		headstarttimes = PlayerPrefs.GetInt ("headstarttimes", 0);
		// Cached so the shared particle effect can get its magnet tint back after the double-coin
		// effect has set it to cyan.
		origincolor = MagnetEffect.renderer.material.GetColor ("_TintColor");
		allcoin = PlayerPrefs.GetInt ("allcoin");
		maxscore = PlayerPrefs.GetInt ("maxscore");
		maxdistance = PlayerPrefs.GetInt ("maxdistance");
		maxcoin = PlayerPrefs.GetInt ("maxcoin");
		ShopPanel.invisibleandspeedrate = PlayerPrefs.GetInt ("invisiblerate");
		ShopPanel.attractcoinrate = PlayerPrefs.GetInt ("attractcoinrate");
		ShopPanel.doublecoinrate = PlayerPrefs.GetInt ("doublecoinrate");
		// Both counts default to 1 when nothing is saved, unlike the other counters, which default
		// to 0.
		headstartnum = PlayerPrefs.GetInt ("headstartnum",1);
		revivenum = PlayerPrefs.GetInt ("revivenum", 1);
		_this = this; 
		Player = GameObject.FindWithTag ("Player");
		playertrans = Player.transform;
	}
	void Update () {
		// Time.time keeps advancing while paused, so a power-up whose duration passed during the
		// pause ends on the first unpaused frame.
		if (ispaused == true) {
			return;
		}
		if (istrainingpaused == true) {
			return;
		}
		if (ingame == false) {
			return;
		}
		// Magnet and double coin share one particle system, and the magnet shows it with the
		// original tint.
		if(isattractcoin && MagnetEffect.GetComponent<ParticleSystem>().enableEmission == false){
			MagnetEffect.GetComponent<ParticleSystem>().enableEmission = true;
			MagnetEffect.renderer.material.SetColor("_TintColor", origincolor);
		}
		// The magnet lasts its upgrade level plus 5 seconds, e.g. attractcoinrate 2 gives 7
		// seconds.
		if (isattractcoin && Time.time - attractcoinstarttime > ShopPanel.attractcoinrate +5) {
			isattractcoin = false;
			
			attractcoincleared = 0;
		}
		// Emission is switched off only if double coin is not also using the effect.
		if(!isattractcoin && !isdoublecoin && attractcoincleared == 0){
			MagnetEffect.GetComponent<ParticleSystem>().enableEmission = false;
			attractcoincleared++;
		}
		if(isdoublecoin && MagnetEffect.GetComponent<ParticleSystem>().enableEmission == false){
			MagnetEffect.GetComponent<ParticleSystem>().enableEmission = true;
			MagnetEffect.renderer.material.SetColor("_TintColor", Color.cyan);
		}
		if (isdoublecoin) {
			// Distance covered since double coin began; UpdateDistance adds it on top of the real
			// distance, so this stretch counts twice.
			DoubleCoinDistance = playertrans.position.z - doublecoinstartpos;
			
			
		}
		if (isdoublecoin &&  Time.time - doublecoinstarttime > ShopPanel.doublecoinrate + 5) {
			isdoublecoin = false;
			// Banks the finished stretch so the bonus stays in distance after the effect ends.
			doubledis += DoubleCoinDistance;
			
			doublecoincleared = 0;
		}
		if(!isdoublecoin && !isattractcoin && doublecoincleared == 0){
			MagnetEffect.GetComponent<ParticleSystem>().enableEmission = false;
			doublecoincleared++;
		}
		if (isinvisibleandspeed) {
			// While iswarning is true the player blinks back to visible, which gives a flicker
			// near the end.
			if (!iswarning) {
				Invisible ();
			}
			if(iswarning)
				Visible();
		}
		// Invisibility ends at its upgrade level plus 5 seconds, after which obstacles turn solid
		// and speed returns to the lap speed.
		if (isinvisibleandspeed &&  Time.time - invisibleandspeedstarttime > ShopPanel.invisibleandspeedrate + 5) {			
			isinvisibleandspeed = false;
			iswarning = false;
			invisiblecleared = 0;
		}
		if(!isinvisibleandspeed && invisiblecleared == 0){
			Visible ();
			Revertspeed();
			invisiblecleared++;
		}
		// Blinking starts 2 seconds before the end, e.g. at 6 s of an 8 s effect when the rate is
		// 3.
		if (isinvisibleandspeed && Time.time - invisibleandspeedstarttime > ShopPanel.invisibleandspeedrate + 3 && !iswarning) {
			StartCoroutine ("Warn");
		}
		
		if (issaved) {
			if (!iswarning) {
				Invisible();
			}
			if (iswarning) {
				Visible ();
			}
			ShowKengFloor();
		}
		// Saved lasts 3 seconds, with blinking from 1 second on.
		if (issaved && Time.time - savedstarttime > 3) {
			issaved = false;			
			iswarning = false;
			savedcleared = 0;
		}
		if (issaved && Time.time - savedstarttime > 1 && !iswarning) {
			StartCoroutine ("Warn");
		}
		if (!issaved && savedcleared == 0) {
			// Skips restoring visibility if the invisibility power-up is still running.
			if(!isinvisibleandspeed)
				Visible ();
			HideKengFloor();
			savedcleared++;
		}
		if (isheadstart) {
			if (!iswarning) {
				Invisible ();
			}
			if(iswarning){
				Visible ();
			}
			ShowKengFloor();
			
		}
		// Head start lasts 8 seconds, with blinking from 6 seconds; its end also restores the lap
		// speed.
		if (isheadstart && Time.time - headstartstarttime > 8) {
			isheadstart = false;
			iswarning = false;
			headstartcleared = 0;
		}
		if (isheadstart && Time.time - headstartstarttime > 6 && !iswarning) {
			StartCoroutine ("Warn");
		}
		if (!isheadstart && headstartcleared == 0) {
			Visible ();
			HideKengFloor();
			Revertspeed();
			headstartcleared++;
		}
		if (isrevive) {
			// Revive protection uses its own material for 15 seconds and does not touch obstacle
			// colliders.
			SkinnedMeshRenderer[] user = Player.GetComponentsInChildren<SkinnedMeshRenderer> ();
			foreach (SkinnedMeshRenderer u in user) {
				u.material = invisiblematerial2;
			}
		}
		if (isrevive && Time.time - revivestarttime > 15) {
			isrevive = false;
			revivecleared = 0;
		}
		if (!isrevive && revivecleared == 0) {
			SkinnedMeshRenderer[] user = Player.GetComponentsInChildren<SkinnedMeshRenderer> ();
			foreach (SkinnedMeshRenderer u in user) {
				u.material = visiblematerial;
			}
			// Restarts the run only if the player is still in the die state when revive ends.
			if(animstate == AnimState.die)
				StartCoroutine ("Revive");
			revivecleared++;
		}
		if (isenergy) {
			if (!iswarning) {
				Invisible ();
			}
			if(iswarning)
				Visible();
		}
		if (isenergy && Time.time - energystarttime > 5) {			
			isenergy = false;
			iswarning = false;
			energycleared = 0;
		}
		if (isenergy && Time.time - energystarttime > 3 && !iswarning) {
			StartCoroutine ("Warn");
		}
		if (!isenergy && energycleared == 0) {
			Visible ();
			energycleared++;
		}
		// Runs after the power-up checks, so distance uses the DoubleCoinDistance computed this
		// frame.
		UpdateDistance ();
		UpdateScore ();
		UpdatePlayTime ();
	}
	
	/// <summary>
	/// Each call keeps iswarning false for 0.1 s, true for the next 0.1 s, then false again; Update
	/// starts it again while the warning window lasts, so the player alternates between materials.
	/// </summary>
	IEnumerator Warn(){
		yield return new WaitForSeconds(0.1f);
		iswarning = true;
		yield return new WaitForSeconds(0.1f);
		iswarning = false;
	}
	
	/// <summary>
	/// Disables the energy button's collider and hides the panel buttons, waits one second, moves
	/// the player back through UserController, then plays the countdown.
	/// </summary>
	IEnumerator Revive(){
		if(GamePanel._this != null){
			GamePanel._this.filled_energy.collider.enabled = false;
			foreach(GameObject button in GamePanel._this.buttons){
				button.SetActiveRecursively(false);
			}
		}
		yield return new WaitForSeconds(1.0f);
		UserController._this.MoveUser ();
		
		if(GamePanel._this != null)
			GamePanel._this.Show321 ();
	}
	
	/// <summary>
	/// Materials change only once the "passed" flag is saved, but obstacles become triggers either
	/// way, so the player passes through them.
	/// </summary>
	void Invisible(){		
		if (ispassed) {
			SkinnedMeshRenderer[] user = Player.GetComponentsInChildren<SkinnedMeshRenderer> ();
			foreach (SkinnedMeshRenderer u in user) {
				if(isinvisibleandspeed || issaved || isenergy){
					u.material = invisiblematerial;
				}
				else if(isheadstart){
					u.material = invisiblematerial1;
				}
			}
		}
		GameObject[] zhangai = GameObject.FindGameObjectsWithTag ("zhangai");
		foreach (GameObject z in zhangai) {
			z.collider.isTrigger = true;
		}
	}	
	void Visible(){
		SkinnedMeshRenderer[] user = Player.GetComponentsInChildren<SkinnedMeshRenderer> ();
		foreach (SkinnedMeshRenderer u in user) {
			u.material = visiblematerial;
		}
		// During a blink the obstacles stay triggers, so the player can still pass through them
		// while shown as visible.
		if (!iswarning) {
			GameObject[] zhangai = GameObject.FindGameObjectsWithTag ("zhangai");
			foreach (GameObject z in zhangai) {
				z.collider.isTrigger = false;
			}
		}
	}
	/// <summary>
	/// Makes "kengfloor" objects solid and rendered while saved or head start is active;
	/// HideKengFloor reverses both.
	/// </summary>
	void ShowKengFloor(){
		GameObject[] kengfloor = GameObject.FindGameObjectsWithTag ("kengfloor");
		foreach (GameObject k in kengfloor) {
			k.collider.isTrigger = false;
			k.renderer.enabled = true;
		}
	}
	
	void HideKengFloor(){
		GameObject[] kengfloor = GameObject.FindGameObjectsWithTag ("kengfloor");
		foreach (GameObject k in kengfloor) {
			k.collider.isTrigger = true;
			k.renderer.enabled = false;
		}
	}
	
	public void InitUserPos(){
		// Fixed start point; initpos is the zero point for distance.
		playertrans.position = new Vector3 (0, -90, -145);
		initpos = playertrans.position;
	}
	
	public void InitMap(){
		LevelMap._this.curmaptype = Maptype.zhulin;
		LevelMap._this.isinit = true;
		LevelMap._this.isguodu = false;
		LevelMap._this.mapcount = 0;
		// Speed 400 equals what Revertspeed gives for lap 1.
		UserController._this.speed = 400;
	}
	
	public void ResetStats() {
		lap=1;
		score = 0;
		distance = 0;
		juanzhou = 0;
		coin = 0;
		doubledis = 0;
		// Any other character leaves life at its previous value.
		if (CharacterManager.selectedcharacter == CharacterType.boy11) {
			life = 1;
		} else if (CharacterManager.selectedcharacter == CharacterType.boy12 || CharacterManager.selectedcharacter == CharacterType.boy21 ||
		           CharacterManager.selectedcharacter == CharacterType.boy22) {
			life = 2;
		} else if (CharacterManager.selectedcharacter == CharacterType.girl1 || CharacterManager.selectedcharacter == CharacterType.girl2){
			life = 3;
		}		
	}
	private void UpdateDistance () {
		if (isdoublecoin) {
			// The int cast applies to the sum, then integer division by 20 follows; e.g. 2000
			// units run with 500 of them under double coin gives (2000 + 500) / 20 = 125.
			distance = (int)(playertrans.position.z - initpos.z + doubledis + DoubleCoinDistance) / 20;
		} else {
			distance = (int)(playertrans.position.z - initpos.z + doubledis) / 20;
		}
	}
	private void UpdateScore() {
		// Each distance unit and each coin adds one point.
		score = distance + coin;
	}
	
	private void UpdatePlayTime() {
		playtime = Time.time - gamestarttime;
	}

	private void Revertspeed() {
		// Speed grows by 50 per lap, from 400 at lap 1 to 750 at lap 8, and stays at 750 after
		// that.
		if (lap <= 8) {
			UserController._this.speed = 350 + lap * 50;
		} else {
			UserController._this.speed = 750;
		}
	}

}
