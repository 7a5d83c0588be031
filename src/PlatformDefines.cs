/*
 * Logs a fixed text on start and draws a 100-by-100 button with the same label every GUI pass.
 */
using UnityEngine;

public class PlatformDefines : MonoBehaviour
{
	private void Start()
	{
		Debug.Log("Android");
	}

	private void OnGUI()
	{
		GUI.Button(new Rect(200f, 200f, 100f, 100f), "Android");
	}
}
