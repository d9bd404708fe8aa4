// Stand-in for the ad service: no ad is shown, each request is printed.
using UnityEngine;

public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();

    public void ShowInterstitail() { Debug.Log("Ads: interstitial requested"); }

    public void showUnity() { Debug.Log("Ads: Unity ad requested"); }

    public void showHeyzap() { Debug.Log("Ads: Heyzap ad requested"); }

    public void showBanner() { Debug.Log("Ads: banner requested"); }
}
