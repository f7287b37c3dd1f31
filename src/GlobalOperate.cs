using ByteDance.Union;
using ET;
using UnityEngine;

/// <summary>
/// On "UI Root/Global": the login and main panels, whether the player is logged in, the login
/// reply as the user's data, and the ad view.
/// </summary>
public class GlobalOperate : MonoBehaviour
{
    public static GameObject UILoginPanel;
    public static GameObject UIMainPanel;
    public static bool isLogin;
    /// <summary>The server's login reply.</summary>
    public static string userData = "";

    private void Awake()
    {
        UILoginPanel = transform.parent.Find("LoginPanel").gameObject;
        UIMainPanel = transform.parent.Find("MainPanel").gameObject;
    }

    /// <summary>A value of the login reply's data, "" when missing.</summary>
    public static string GetUserData(string key)
    {
        return JsonOperation.GetJsonDataForDataKey(userData, key);
    }

    public static void ClearUserData()
    {
        userData = "";
    }

    /// <summary>Milliseconds since 1970, as text.</summary>
    public static string GetTimeStampLong()
    {
        return Network.ConvertDateTimeLong(System.DateTime.Now).ToString();
    }

    public static void ShowHideADView(bool hide, bool isAll)
    {
        AdService.HideAdView(hide);
    }

    /// <summary>Shows the interstitial ad.</summary>
    public static void ShowChaQuanPing(int index)
    {
        AdService.ShowInterstitial(index);
    }
}
