/*
 * Handles the yes and no buttons of an exit confirmation panel. Yes writes the static progress
 * values from GameManager, ShopPanel and CharacterManager into PlayerPrefs and quits. No
 * re-enables the selected character preview, slides the panel to local x -480 over 0.5 s, and
 * deactivates it once the slide ends.
 */
using System.Collections;
using UnityEngine;

public class ExitPanel : MonoBehaviour
{
	public bool isdelete;

	private void OnYesClick()
	{
		PlayerPrefs.SetInt("passed", GameManager.ispassed ? 1 : 0);
		PlayerPrefs.SetInt("attractcointimes", GameManager.attractcointimes);
		PlayerPrefs.SetInt("invisibletimes", GameManager.invisibletimes);
		PlayerPrefs.SetInt("doublecointimes", GameManager.doublecointimes);
		PlayerPrefs.SetInt("revivetimes", GameManager.revivetimes);
		PlayerPrefs.SetInt("headstarttimes", GameManager.headstarttimes);
		PlayerPrefs.SetInt("maxscore", GameManager.maxscore);
		PlayerPrefs.SetInt("maxcoin", GameManager.maxcoin);
		PlayerPrefs.SetInt("maxdistance", GameManager.maxdistance);
		PlayerPrefs.SetInt("allcoin", GameManager.allcoin);
		PlayerPrefs.SetInt("invisiblerate", ShopPanel.invisibleandspeedrate);
		PlayerPrefs.SetInt("attractcoinrate", ShopPanel.attractcoinrate);
		PlayerPrefs.SetInt("doublecoinrate", ShopPanel.doublecoinrate);
		PlayerPrefs.SetInt("headstartnum", GameManager.headstartnum);
		PlayerPrefs.SetInt("revivenum", GameManager.revivenum);
		// Each character entry is cast to int and stored under its own key: characterowned0,
		// characterowned1 and so on.
		for (int i = 0; i < CharacterManager.characterowned.Length; i++)
		{
			PlayerPrefs.SetInt("characterowned" + i, (int)CharacterManager.characterowned[i]);
		}
		// DeleteAll runs after the writes above, so when isdelete is set those values are wiped
		// before quitting.
		if (this.isdelete)
		{
			PlayerPrefs.DeleteAll();
		}
		Application.Quit();
	}

	private void OnNoClick()
	{
		Game_UI._this.UIPlayers[PlayerPrefs.GetInt("selectedcharacterindex")].SetActiveRecursively(true);
		iTween.MoveTo(base.gameObject, iTween.Hash("islocal", true, "x", -480, "time", 0.5));
		// The coroutine waits the same 0.5 s as the tween, so the panel hides only after it has
		// slid away.
		base.StartCoroutine("ExitPanelHide");
	}

	private IEnumerator ExitPanelHide()
	{
		yield return new WaitForSeconds(0.5f);
		base.gameObject.SetActiveRecursively(false);
	}
}
