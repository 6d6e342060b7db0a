// Stand-in for the ConsoliAds ad service: it logs each banner and interstitial request and shows
// no ad. Not the ConsoliAds SDK.
using UnityEngine;

public class ConsoliAds
{
    public enum scene
    {
        MAINMENU,
        LEVEL,
    }

    static readonly ConsoliAds instance = new ConsoliAds();

    public static ConsoliAds Instance
    {
        get { return instance; }
    }

    public void ShowBanner(scene place)
    {
        Debug.Log("ConsoliAds: banner asked for " + place);
    }

    public void HideBanner()
    {
        Debug.Log("ConsoliAds: banner hidden");
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Debug.Log("ConsoliAds: interstitial asked for " + sceneIndex);
    }

    public void ShowInterstitial(scene place)
    {
        Debug.Log("ConsoliAds: interstitial asked for " + place);
    }
}
