using UnityEngine;

/// <summary>
/// On the main camera. shakeCamera() jolts it for shaketime seconds, then puts it back.
/// </summary>
public class SC_shakeCamera : MonoBehaviour {
	public static SC_shakeCamera _this;
	public float shaketime = 0.3f;
	public float shakeamount = 2f;
	Vector3 originpos;
	float shakestarttime;
	bool isshaking;

	void Awake(){
		_this=this;
	}

	public static void shakeCamera(){
		if(!_this.isshaking){
			_this.originpos=_this.transform.localPosition;
		}
		_this.isshaking=true;
		_this.shakestarttime=Time.time;
	}

	void LateUpdate(){
		if(!isshaking){
			return;
		}
		if(Time.time-shakestarttime>shaketime){
			transform.localPosition=originpos;
			isshaking=false;
			return;
		}
		transform.localPosition=originpos+new Vector3(Random.Range(-shakeamount,shakeamount),Random.Range(-shakeamount,shakeamount),0);
	}
}
