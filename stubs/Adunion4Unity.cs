// Stand-in for the ad SDK: no ad network here. It only keeps whether the banner was closed.
using UnityEngine;

public class Adunion4Unity
{
	public static readonly Adunion4Unity Instance = new Adunion4Unity();
	public bool bannerclosed;

	public void closeBannerAd() { bannerclosed = true; Debug.Log("ad stand-in: banner closed"); }
	public void destroy() { Debug.Log("ad stand-in: destroyed"); }
}
