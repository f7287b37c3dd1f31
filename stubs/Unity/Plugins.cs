// Stand-ins for the other plug-ins: DOTween (only its namespace is imported), the ad SDK's toast,
// and the ad service, which prints what it does and keeps what is showing.
using System;

namespace DG.Tweening
{
    public static class DOTween
    {
    }
}

namespace ByteDance.Union
{
    public class ToastManager
    {
        public static readonly ToastManager Instance = new ToastManager();

        public void ShowToast(string text) => Console.WriteLine("toast: " + text);
    }

    public static class AdService
    {
        public static bool bannerShowing = true;
        public static bool adViewHidden;
        public static int interstitialsShown;

        public static void ShowBanner()
        {
            bannerShowing = true;
            Console.WriteLine("ad: banner shown");
        }

        public static void CloseBanner()
        {
            bannerShowing = false;
            Console.WriteLine("ad: banner closed");
        }

        public static void HideAdView(bool hide)
        {
            adViewHidden = hide;
            Console.WriteLine(hide ? "ad: ad view hidden" : "ad: ad view shown");
        }

        public static void ShowInterstitial(int index)
        {
            interstitialsShown++;
            Console.WriteLine("ad: interstitial " + index + " shown");
        }
    }
}
