using System.IO;
using System.Text.RegularExpressions;
using ByteDance.Union;
using ET.AndroidUnity;
using UnityEngine;
using Xunit;

/// <summary>Login, the profile panel and account deletion, against the server stand-in at the settings' address.</summary>
public class ServerTests : SceneTest
{
    const string Info = "InfoPanel/Panel/";

    static ServerTests()
    {
        new GameServer(Path.Combine(Application.streamingAssetsPath, "AndroidUnity.json")).Start();
    }

    static void Login()
    {
        Click("LoginBtn");
        Host.Tick(0.1);
    }

    [Fact]
    public void LoginOpensTheMainPanelAndKeepsTheUserData()
    {
        Click("LoginBtn");
        // The mask covers the login while the request is out, and comes down when the answer or
        // the failure arrives.
        Assert.True(Shown("LoginPanel/Mask"));
        Host.Tick(0.1);
        Assert.True(GlobalOperate.isLogin);
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("LoginPanel"));
        // A new user's nickname is expected to be 玩家 followed by its id.
        Assert.Equal("玩家" + GlobalOperate.GetUserData("id"), GlobalOperate.GetUserData("nickname"));
        Assert.Equal("第1关", Label("MainPanel/Lv"));
    }

    [Fact]
    public void LoginWithNoAnswerTakesTheMaskDown()
    {
        string address = au.server;
        // Loopback port 1 gets no answer, so the login fails and the login panel stays up.
        au.server = "http://127.0.0.1:1/";
        try
        {
            Login();
        }
        finally
        {
            au.server = address;
        }
        Assert.False(Shown("LoginPanel/Mask"));
        Assert.True(Shown("LoginPanel"));
        Assert.False(GlobalOperate.isLogin);
    }

    [Fact]
    public void SignedLoginWithTheKeysOfTheHour()
    {
        // With isPut off, the login goes out in the signed form the test name refers to, and it
        // must still succeed.
        au.isPut = false;
        try
        {
            Login();
        }
        finally
        {
            au.isPut = true;
        }
        Assert.True(GlobalOperate.isLogin);
        Assert.NotEqual("", GlobalOperate.GetUserData("id"));
    }

    [Fact]
    public void ProfileShowsTheUserAndTheAdsAndClosingGivesTheBannerBack()
    {
        Login();
        int interstitials = AdService.interstitialsShown;
        UnityEngine.Random.InitState(2); // the roll is then 77, over the rate of 30
        Click("InfoBtn");
        Host.Tick(0.1);
        Assert.Equal(GlobalOperate.GetUserData("id"), Label(Info + "PlayerID"));
        Assert.Equal(GlobalOperate.GetUserData("nickname"), Label(Info + "NickName"));
        var avatar = (Texture2D)Object(Info + "IconFrame/Icon").GetComponent<UITexture>().mainTexture;
        // The avatar's bytes begin with the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, avatar.encoded[..4]);
        Assert.False(AdService.bannerShowing);
        Assert.True(AdService.adViewHidden);
        // The interstitial is not shown when the panel opens, only one second later.
        Assert.Equal(interstitials, AdService.interstitialsShown);
        Host.Tick(1);
        Assert.Equal(interstitials + 1, AdService.interstitialsShown);

        Click(Info + "CloseBtn");
        Assert.False(Shown("InfoPanel"));
        Assert.True(AdService.bannerShowing);
        Assert.False(AdService.adViewHidden);
    }

    [Fact]
    public void TogglesMuteAndPagesOpenAndClose()
    {
        Login();
        Click("InfoBtn");
        foreach (string sound in new[] { "Music", "Sound" })
        {
            AudioSource source = Object("Global/AudioSource" + sound).GetComponent<AudioSource>();
            Click(sound + "Toggle");
            // Each toggle click switches between mute at 0 and volume 0.5.
            Assert.Equal(0, source.volume);
            Click(sound + "Toggle");
            Assert.Equal(0.5f, source.volume);
        }
        foreach (var (button, page) in new[] { ("YongHuXieYi", "XieYiPanel"), ("YinSiZhengChe", "YinSiPanel") })
        {
            Click(button);
            Assert.True(Shown(Info + page));
            Click(page + "/Canvas/Image/AgreeBtn");
            Assert.False(Shown(Info + page));
        }
    }

    [Fact]
    public void AccountDeletionLogsOutAndARefusalShowsTheServersMessage()
    {
        // Stamina is saved first so that the test can see the deletion clear the saved data.
        PlayerPrefs.SetString("Game_TiLi", "3");
        Login();
        // The login reply is kept so the same user can be restored after the deletion logs it out.
        string reply = GlobalOperate.userData;
        Click("InfoBtn");
        Click("ZhuXiaoBtn");
        Click("ZhuXiaoPanel/Panel/CancelBtn");
        Assert.False(Shown(Info + "ZhuXiaoPanel"));

        Click("ZhuXiaoBtn");
        Click("ZhuXiaoPanel/Panel/ConfirmBtn");
        Host.Tick(0.1);
        Assert.True(Shown("LoginPanel"));
        Assert.False(Shown("MainPanel"));
        Assert.False(Shown("InfoPanel"));
        Assert.False(GlobalOperate.isLogin);
        Assert.Equal("", GlobalOperate.GetUserData("id"));
        Assert.Equal("", PlayerPrefs.GetString("Game_TiLi"));

        // The same user again, whom the server no longer has.
        GlobalOperate.userData = reply;
        GlobalOperate.UIMainPanel.SetActive(true);
        Click("InfoBtn");
        Click("ZhuXiaoBtn");
        Click("ZhuXiaoPanel/Panel/ConfirmBtn");
        Host.Tick(0.1);
        Assert.Contains("toast: 用户不存在", printed.ToString());
        Assert.True(Shown("InfoPanel"));

        // A reply that comes after the panel is closed is no longer the panel's.
        Click("ZhuXiaoPanel/Panel/ConfirmBtn");
        Click(Info + "CloseBtn");
        Host.Tick(0.1);
        // Only one such toast appears: the reply to the confirm clicked before the panel closed
        // shows none.
        Assert.Single(Regex.Matches(printed.ToString(), "toast: 用户不存在"));
    }
}
