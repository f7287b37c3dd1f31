/*
 * Plays rounds of the find-the-prize game through clicks and Host.Tick, reading
 * MainGameUI.instance, saved prefs and labels. gameIsStart goes from 0 (idle) to 1 (shuffling), 2
 * (picking against the clock) and 3 (after a loss). Each start, next level or retry spends one
 * stamina, which is kept in Game_TiLi as a string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shuffle-and-find round of MainGameUI, on the main panel as a login leaves it.</summary>
public class GameTests : SceneTest
{
    const string Result = "MainPanel/MainGame/LevelResultPanel";
    static MainGameUI Game => MainGameUI.instance;

    public GameTests()
    {
        // The first frame runs the panel's start-up, so the help panel and the level label are in
        // place before each test.
        GlobalOperate.UIMainPanel.SetActive(true);
        Host.Tick(Host.FrameSeconds);
    }

    /// <summary>Starts a round with the given stamina and lets the shuffle finish.</summary>
    static void PlayRound(string stamina = "3")
    {
        PlayerPrefs.SetString("Game_TiLi", stamina);
        Click("StartBtn");
        // Five seconds outlasts the shuffle, which leaves the round in state 2.
        Host.Tick(5);
    }

    [Fact]
    public void StartSpendsOneStaminaShufflesThenRunsTheClock()
    {
        PlayerPrefs.SetString("Game_TiLi", "3");
        Click("StartBtn");
        Assert.Equal(1, Game.gameIsStart);
        Assert.Equal("2", Label("MainPanel/TiLi"));
        Assert.False(Shown("MainPanel/MainGame/StartBtn"));

        Host.Tick(5);
        Assert.Equal(2, Game.gameIsStart);
        // Index 0 of pieces is skipped; the other six hold places 1 to 6 once each, sit on their
        // anchors, and at least one has left the place its data names.
        GameDataValue[] pieces = Game.pieces.Skip(1).Select(p => p.GetComponent<GameDataValue>()).ToArray();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, pieces.Select(p => p.curPos).OrderBy(p => p));
        Assert.All(pieces, p => Assert.Equal(Game.anchors[p.curPos].transform.localPosition, p.transform.localPosition));
        Assert.Contains(pieces, p => p.curPos != p.data);
        Assert.Equal("30s", Label("MainPanel/MainGame/Sprite/Label"));
        Host.Tick(1);
        Assert.Equal("29s", Label("MainPanel/MainGame/Sprite/Label"));
    }

    [Fact]
    public void PickingThePrizeWinsTheLevelAndNextLevelStartsANewRound()
    {
        PlayRound();
        // Item1 is the winning pick here; its Sprite shows at once, while the result waits half a
        // second.
        Click("Item1");
        Assert.True(Shown("MainPanel/MainGame/Panel/Item1/Sprite"));
        Host.Tick(0.5);

        Assert.Equal(2, PlayerPrefs.GetInt("Game_Level"));
        Assert.True(Shown(Result));
        Assert.True(Shown(Result + "/Panel/Sprite1"));
        Assert.False(Shown(Result + "/Panel/Sprite2"));
        Assert.True(Shown(Result + "/Panel/NextLevelBtn"));
        Assert.False(Shown(Result + "/Panel/CurrentLevelBtn"));
        // The stars won are between 1 and 3, and the same number appears in the toast and in the
        // HongBao label.
        int stars = PlayerPrefs.GetInt("Game_HongBao");
        Assert.InRange(stars, 1, 3);
        Assert.Contains("toast: 赢得游戏，增加了" + stars + "个星星。", printed.ToString());
        Assert.Equal(stars.ToString(), Label("MainPanel/HongBao"));
        Assert.Equal("第2关", Label("MainPanel/Lv"));

        // The next level starts a round at once and spends stamina again, so 3 has become 1.
        Click("NextLevelBtn");
        Assert.Equal(1, Game.gameIsStart);
        Assert.False(Shown(Result));
        Assert.Equal("第2关", Label("MainPanel/MainGame/Label"));
        Assert.Equal("1", Label("MainPanel/TiLi"));
    }

    [Fact]
    public void TwoWrongPicksLoseRetryStartsAgainAndTheClockRunningOutLoses()
    {
        PlayRound();
        // The first wrong pick leaves the round running, the second ends it in state 3, and the
        // level stays at 1.
        Click("Item2");
        Assert.Equal(2, Game.gameIsStart);
        Click("Item3");
        Assert.Equal(3, Game.gameIsStart);
        Host.Tick(0.5);
        Assert.True(Shown(Result + "/Panel/Sprite2"));
        Assert.False(Shown(Result + "/Panel/Sprite1"));
        Assert.True(Shown(Result + "/Panel/CurrentLevelBtn"));
        Assert.Equal(1, PlayerPrefs.GetInt("Game_Level"));

        // Retrying spends stamina as well: the 2 left after the first round becomes 1.
        Click("CurrentLevelBtn");
        Assert.Equal("1", Label("MainPanel/TiLi"));
        Host.Tick(5);
        Assert.Equal(2, Game.gameIsStart);
        // Thirty seconds empties the 30s clock, which loses the round with a toast.
        Host.Tick(30);
        Assert.Equal(3, Game.gameIsStart);
        Assert.Contains("toast: 时间到，游戏失败！", printed.ToString());
        Host.Tick(0.5);
        Assert.True(Shown(Result + "/Panel/Sprite2"));
        Click("LevelResultPanel/Panel/CloseBtn");
        Assert.False(Shown(Result));
    }

    [Fact]
    public void NoStaminaOpensTheClaimPanelAndAStartDuringARoundIsRefused()
    {
        // SceneTest deleted all prefs, so stamina reads as none and the start opens the claim
        // panel instead.
        Click("StartBtn");
        Assert.Contains("toast: 您的体力不足，请先获取体力！", printed.ToString());
        Assert.Equal(0, Game.gameIsStart);
        Assert.True(Shown("TanCuanPanel/LingQu4"));

        // Claiming sets stamina to 5 and closes the panel; the next start spends one.
        Click("LingQuBtn");
        Assert.False(Shown("TanCuanPanel/LingQu4"));
        Assert.Equal("5", Label("MainPanel/TiLi"));
        Click("StartBtn");
        Assert.Equal("4", Label("MainPanel/TiLi"));

        // The start button is hidden during the round; shown again, it still starts nothing.
        Game.startBtn.gameObject.SetActive(true);
        Click("StartBtn");
        Assert.Contains("toast: 游戏正在进行中！", printed.ToString());
        // The refused start spends no stamina and leaves the round in state 1.
        Assert.Equal("4", PlayerPrefs.GetString("Game_TiLi"));
        Assert.Equal(1, Game.gameIsStart);
    }

    [Fact]
    public void HelpPanelOpensAtStartAndClosesByEitherButton()
    {
        Assert.True(Shown("MainPanel/MainGame/PlayerHelpPanel"));
        Assert.Equal("第1关", Label("MainPanel/MainGame/Label"));
        Click("PlayerHelpPanel/Panel/CloseBtn");
        Assert.False(Shown("MainPanel/MainGame/PlayerHelpPanel"));
        Click("PlayHelpBtn");
        Assert.True(Shown("MainPanel/MainGame/PlayerHelpPanel"));
        Click("PlayerHelpPanel/Panel/ConfirmBtn");
        Assert.False(Shown("MainPanel/MainGame/PlayerHelpPanel"));
    }
}
