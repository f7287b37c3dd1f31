/*
 * Shows and hides the banner ad by passing each call straight to AdService.
 */
using ByteDance.Union;

/// <summary>The banner ad.</summary>
public static class BannerAdMng
{
    public static void ShowBanner()
    {
        AdService.ShowBanner();
    }

    public static void CloseBanner()
    {
        AdService.CloseBanner();
    }
}
