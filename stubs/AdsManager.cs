// Stand-in for the ad service: shows no ad, only logs which ads were asked for, in order, for the
// host to show.
using System.Collections.Generic;
using UnityEngine;

public class AdsManager
{
	public static readonly AdsManager Instance = new AdsManager();

	public readonly List<string> asked = new List<string>();

	void Ask(string ad)
	{
		asked.Add(ad);
		Debug.Log("ad asked for: " + ad);
	}

	public void ShowBannerAtBottom() { Ask("banner"); }
	public void ShowSmartBannerAtBottom() { Ask("smart banner"); }
	public void ShowInterstitial() { Ask("interstitial"); }
	public void ShowUnityHeyzappApplovin() { Ask("video"); }
}
