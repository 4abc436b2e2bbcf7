// Stand-in for the ad network's banner and interstitial adverts (AdvertManager): no advert is
// fetched or shown, what would happen is printed. Showing the interstitial closes it at once
// through onInterstitialClosed, then loads the next.
using UnityEngine;
using UnityEngine.Events;

public class AdvertManager : MonoBehaviour
{
    public UnityEvent onInterstitialClosed = new UnityEvent();
    bool interstitialLoaded;

    public void RequestBanner() => Say("banner requested");
    public void ShowBanner() => Say("banner shown");
    public void HideBannerView() => Say("banner hidden");
    public void DestroyBanner() => Say("banner destroyed");

    public void RequestInterstitial()
    {
        interstitialLoaded = true;
        Say("interstitial requested");
    }

    public bool IsInterstitialdAvailable() => interstitialLoaded;

    public void ShowInterstitial()
    {
        interstitialLoaded = false;
        Say("interstitial shown");
        Say("interstitial closed");
        onInterstitialClosed.Invoke();
        RequestInterstitial();
    }

    static void Say(string what) => UnityPlayer.Print("advert: " + what);
}
