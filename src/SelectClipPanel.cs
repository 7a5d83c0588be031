/*
 * Each time it is shown, the Selectjuanzhou child is moved back to the origin and the panel's clip
 * range is reset to 635 wide by 0 high.
 */
using UnityEngine;

public class SelectClipPanel : MonoBehaviour {
	

	void Start () {
	
	}
	

	void Update () {
	
	}

	void OnEnable(){
		gameObject.transform.FindChild("Selectjuanzhou").localPosition=new Vector3(0,0,0);
		gameObject.GetComponent<UIPanel>().clipRange=new Vector4(0,0,635,0);
	}

}
