/*
 * Runs a timed six-piece shuffle game. Pieces sit on anchors, are briefly shown, then hidden and
 * swapped in pairs six times before a 30-second timer starts. StartBtnOnClick gates each round on
 * au.GetIsPut() and the Game_TiLi count in PlayerPrefs, spends one point and launches StartGame.
 * GameRotateResult takes each guess outcome and ends the round through SetGameSucc or SetGameFail.
 * Every step shares gameIsStart as the round state, and gameEvent holds the timer so it can be
 * stopped. The level is kept in PlayerPrefs under Game_Level and rises only on a win.
 */
using UnityEngine;
using System.Collections;
using ByteDance.Union;
using System.Collections.Generic;
using ET.AndroidUnity;
using ET;

public class MainGameUI : MonoBehaviour
{
    public static MainGameUI instance;
    /// <summary>
    /// Both arrays have seven slots, but only slots 1 to 6 are filled. Slot 0 stays null and every
    /// loop starts at 1, so piece i is paired with anchor i by index.
    /// </summary>
    public GameObject[] anchors;

    public GameObject[] pieces;
    public GameObject playerHelpPanel;
    public UIButton playerHelpBtn;
    public UIButton closeBtn;
    public UIButton closeResultBtn;
    public UIButton confirmBtn;
    public UIButton startBtn;

    public UIButton currentLevelBtn;
    public UIButton nextLevelBtn;

    public UILabel levelLabel;
    public GameObject levelResultPanel;
    /// <summary>
    /// Round state: 0 before any round, 1 while StartGame shuffles, 2 while the timer runs, and 3
    /// once a result is decided. StartBtnOnClick refuses to start in state 1 or 2, and the timer
    /// declares failure only in state 2.
    /// </summary>
    public int gameIsStart;
    /// <summary>
    /// Counts wrong guesses in the current round; it is reset to 0 on each start, and the second
    /// wrong guess ends the round.
    /// </summary>
    public int errorCount;

    public  UILabel timeLabel;
    /// <summary>
    /// Each Awake also opens the help panel and fills the level label.
    /// </summary>
    private void Awake()
    {
        startBtn = transform.Find("StartBtn").gameObject.GetComponent<UIButton>();
        playerHelpBtn = transform.Find("PlayHelpBtn").GetComponent<UIButton>();
        playerHelpPanel = transform.Find("PlayerHelpPanel").gameObject;
        closeBtn = transform.Find("PlayerHelpPanel/Panel/CloseBtn").gameObject.GetComponent<UIButton>();
        closeResultBtn = transform.Find("LevelResultPanel/Panel/CloseBtn").gameObject.GetComponent<UIButton>();
        confirmBtn = transform.Find("PlayerHelpPanel/Panel/ConfirmBtn").gameObject.GetComponent<UIButton>();

        levelLabel = transform.Find("Label").gameObject.GetComponent<UILabel>();
        levelResultPanel = transform.Find("LevelResultPanel").gameObject;

        currentLevelBtn = transform.Find("LevelResultPanel/Panel/CurrentLevelBtn").gameObject.GetComponent<UIButton>();
        nextLevelBtn = transform.Find("LevelResultPanel/Panel/NextLevelBtn").gameObject.GetComponent<UIButton>();

        timeLabel = transform.Find("Sprite/Label").gameObject.GetComponent<UILabel>();


        pieces = new GameObject[7];
        anchors = new GameObject[7];
        pieces[1] = transform.Find("Panel/Item1").gameObject;
        pieces[2] = transform.Find("Panel/Item2").gameObject;
        pieces[3] = transform.Find("Panel/Item3").gameObject;
        pieces[4] = transform.Find("Panel/Item4").gameObject;
        pieces[5] = transform.Find("Panel/Item5").gameObject;
        pieces[6] = transform.Find("Panel/Item6").gameObject;

        anchors[1] = transform.Find("Panel/A1").gameObject;
        anchors[2] = transform.Find("Panel/A2").gameObject;
        anchors[3] = transform.Find("Panel/A3").gameObject;
        anchors[4] = transform.Find("Panel/A4").gameObject;
        anchors[5] = transform.Find("Panel/A5").gameObject;
        anchors[6] = transform.Find("Panel/A6").gameObject;



        // Must run after pieces and anchors are filled, because it reads both arrays.
        PiecesInit();
        instance = this;




        UIEventListener.Get(startBtn.gameObject).onClick = StartBtnOnClick;
        UIEventListener.Get(playerHelpBtn.gameObject).onClick = PlayerHelpBtnOnClick;
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseBtnOnClick;
        UIEventListener.Get(closeResultBtn.gameObject).onClick = CloseResultBtnOnClick;
        UIEventListener.Get(confirmBtn.gameObject).onClick = ConfirmBtnOnClick;
        UIEventListener.Get(currentLevelBtn.gameObject).onClick = CurrentLevelOnClick;
        UIEventListener.Get(nextLevelBtn.gameObject).onClick = NextLevelBtnOnClick;
        playerHelpPanel.gameObject.SetActive(true);

        SetGameLevelByUI();
    }




    private void CloseResultBtnOnClick(GameObject go)
    {
        Debug.Log("-0-1203231231");
        
        levelResultPanel.gameObject.SetActive(false);
        Debug.Log("-0-1203231231");
    }

    /// <summary>
    /// Both result buttons go through StartBtnOnClick with the same checks and the same cost. After
    /// a win the level has already risen in SetGameSucc, and after a loss it is unchanged, so
    /// either button plays whatever Game_Level now holds.
    /// </summary>
    private void NextLevelBtnOnClick(GameObject go)
    {
        StartBtnOnClick(go);
    }
    private void CurrentLevelOnClick(GameObject go)
    {
        StartBtnOnClick(go);
    }



    /// <summary>
    /// Goes through GetGameLevel, so a missing key is shown as level 1.
    /// </summary>
    public void SetGameLevelByUI()
    {
        var level = GetGameLevel();
        levelLabel.text = "第" + level + "关";
    }

    /// <summary>
    /// Reading through GetGameLevel first means a fresh install stores 2 after its first win, not
    /// 1.
    /// </summary>
    public void SetGameLevelSucc()
    {
        var level = GetGameLevel();
        level++;
        PlayerPrefs.SetInt("Game_Level", level);

    }

    private void ConfirmBtnOnClick(GameObject go)
    {
        playerHelpPanel.gameObject.SetActive(false);
    }

    private void CloseBtnOnClick(GameObject go)
    {
        playerHelpPanel.gameObject.SetActive(false);

    }

    private void PlayerHelpBtnOnClick(GameObject go)
    {
        playerHelpPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places each piece pieces[i] on its anchor anchors[i], hides the anchors and gives piece i
    /// the data value i.
    /// </summary>
    public void PiecesInit()
    {
        // The bound comes from anchors.Length but pieces is indexed with the same i, so both
        // arrays must keep the same length.
        for (int i = 1; i < anchors.Length; i++)
        {
            anchors[i].gameObject.SetActive(false);
            pieces[i].transform.localPosition = anchors[i].transform.localPosition;
            pieces[i].gameObject.SetActive(true);
            pieces[i].gameObject.GetComponent<GameDataValue>().SetData(i);
        }
    }
    /// <summary>
    /// 获取游戏的关卡
    /// </summary>
    /// <returns></returns>
    public int GetGameLevel()
    {
        // GetInt returns 0 for a missing key, so a new player is clamped to 1 and that 1 is
        // written back. A stored 5 is returned as 5.
        int value = PlayerPrefs.GetInt("Game_Level");
        if (value <= 0)
        {
            value = 1;
        }
        PlayerPrefs.SetInt("Game_Level", value);

        value = PlayerPrefs.GetInt("Game_Level");
        return value;
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="go"></param>
    private void StartBtnOnClick(GameObject go)
    {


        // When au.GetIsPut() is false the click does nothing and shows no toast.
        if (au.GetIsPut())
        {
            if (gameIsStart == 1 || gameIsStart == 2)
            {
                ToastManager.Instance.ShowToast("游戏正在进行中！");

                return;
            }
            // Game_TiLi is stored as a string. Empty counts as 0, and int.Parse throws on any
            // other non-numeric text. At 0 or below, a toast appears, the result panel closes,
            // TanCuanPanel opens, and nothing is spent.
            string _tili = PlayerPrefs.GetString("Game_TiLi");
            if (string.IsNullOrEmpty(_tili))
            {
                _tili = "0";
            }

            int tili = int.Parse(_tili);
            if (tili <= 0)
            {
                ToastManager.Instance.ShowToast("您的体力不足，请先获取体力！");
                levelResultPanel.gameObject.SetActive(false);
                TanCuanPanel.tanCuanScript.ShowPanelByLingQu4();


                return;
            }

            // Stops a timer left from an earlier round so that two countdowns never write
            // timeLabel at the same time.
            if (gameEvent != null)
            {
                StopCoroutine(gameEvent);
            }


            startBtn.gameObject.SetActive(false);
            timeLabel.text = "30s";

            levelResultPanel.gameObject.SetActive(false);
            errorCount = 0;
            // Setting state 1 blocks further starts until StartGame sets 2. The point is spent up
            // front, so a stored 3 becomes 2 even if the round is later lost.
            gameIsStart = 1;

            tili--;
            PlayerPrefs.SetString("Game_TiLi", tili.ToString());



            SetGameLevelByUI();

            MainInfoPanel.instance.SetTiLi();
            StartCoroutine(StartGame());
           

        }
    }

    /// <summary>
    /// Handle of the running GameTimeEvent coroutine. Only StartGame assigns it, and a restart or a
    /// result uses it to stop the countdown.
    /// </summary>
    public Coroutine gameEvent;
    /// <summary>
    /// 游戏计时器
    /// </summary>
    /// <returns></returns>
    public IEnumerator GameTimeEvent()
    {

        int time = 30;
        timeLabel.text = time + "s";

        // Counts down 30 one-second steps and updates the label after each, so it ends about 30
        // seconds after StartGame starts it.
        while (time > 0)
        {
            yield return new WaitForSeconds(1f);
            time--;
            timeLabel.text = time + "s";
        }

        if (time <= 0)
        {
            time = 0;
        }

        //如果时间到  游戏就结束
        if (time <= 0 && gameIsStart == 2)
        {
            gameIsStart = 3;
            ToastManager.Instance.ShowToast("时间到，游戏失败！");
            GameRotateResultByTimeOver();
        }
    }




    /// <summary>
    /// 游戏结果
    /// </summary>
    /// <param name="flag"></param>
    public void GameRotateResult(bool flag)
    {
        // A correct answer ends the round at once, while wrong answers are counted and the second
        // one ends it. State 3 is set before the result coroutines wait, so a timeout during that
        // wait cannot report a second failure.
        if (flag == true)
        {
            gameIsStart = 3;
            StartCoroutine(SetGameSucc());


        }
        else
        {
            errorCount++;
            if (errorCount >= 2)
            {
                gameIsStart = 3;
                StartCoroutine(SetGameFail());
            }
        }
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameRotateResultByTimeOver()
    {
        gameIsStart = 3;
        StartCoroutine(SetGameFail());
    }

    /// <summary>
    /// 游戏胜利的
    /// </summary>
    public IEnumerator SetGameSucc()
    {
        // The result panel appears 0.5 seconds after the decision. The timer is stopped only after
        // this wait, but state is already 3, so a timeout in the gap does nothing.
        yield return new WaitForSeconds(0.5f);


        SetGameLevelSucc();
        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }



        // Sprite1 is shown on a win and Sprite2 on a loss; SetGameFail flips both. The button
        // shown follows the same rule: next level after a win, current level after a loss.
        levelResultPanel.transform.Find("Panel/Sprite1").gameObject.SetActive(true);
        levelResultPanel.transform.Find("Panel/Sprite2").gameObject.SetActive(false);

        currentLevelBtn.gameObject.SetActive(false);
        nextLevelBtn.gameObject.SetActive(true);
        levelResultPanel.gameObject.SetActive(true);

        // The reward text from SetHongBaoAddRandrom is shown only when it is non-empty. SetHongBao
        // and SetLv then refresh MainInfoPanel.
        string addValue = MainInfoPanel.instance.SetHongBaoAddRandrom();
        if (!string.IsNullOrEmpty(addValue))
        {
            ToastManager.Instance.ShowToast("赢得游戏，增加了" + addValue + "个星星。");
        }

        MainInfoPanel.instance.SetHongBao();

        MainInfoPanel.instance.SetLv();
        startBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    public IEnumerator SetGameFail()
    {
        // Game_Level is left unchanged here, so the current-level button replays the same level.
        yield return new WaitForSeconds(0.5f);
        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }

        levelResultPanel.transform.Find("Panel/Sprite1").gameObject.SetActive(false);
        levelResultPanel.transform.Find("Panel/Sprite2").gameObject.SetActive(true);

        currentLevelBtn.gameObject.SetActive(true);
        nextLevelBtn.gameObject.SetActive(false);
        levelResultPanel.gameObject.SetActive(true);
        startBtn.gameObject.SetActive(true);
    }


    /// <summary>
    /// 游戏的初始化
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartGame()
    {

        // Timeline: after 0.1 s positions reset, after another 0.1 s sprites show, they stay on
        // view 1.5 s, then SetSpriteInit runs. After 0.5 s come six swaps 0.4 s apart, and then
        // the timer starts, about 4.6 s after the click.
        yield return new WaitForSeconds(0.1f);
        pieces[1].GetComponent<GameDataValue>().SetPositionInit();
        pieces[2].GetComponent<GameDataValue>().SetPositionInit();
        pieces[3].GetComponent<GameDataValue>().SetPositionInit();
        pieces[4].GetComponent<GameDataValue>().SetPositionInit();
        pieces[5].GetComponent<GameDataValue>().SetPositionInit();
        pieces[6].GetComponent<GameDataValue>().SetPositionInit();
        yield return new WaitForSeconds(0.1f);
        pieces[1].GetComponent<GameDataValue>().SetSpriteShow();
        pieces[2].GetComponent<GameDataValue>().SetSpriteShow();
        pieces[3].GetComponent<GameDataValue>().SetSpriteShow();
        pieces[4].GetComponent<GameDataValue>().SetSpriteShow();
        pieces[5].GetComponent<GameDataValue>().SetSpriteShow();
        pieces[6].GetComponent<GameDataValue>().SetSpriteShow();

        yield return new WaitForSeconds(1.5f);
        pieces[1].GetComponent<GameDataValue>().SetSpriteInit();
        pieces[2].GetComponent<GameDataValue>().SetSpriteInit();
        pieces[3].GetComponent<GameDataValue>().SetSpriteInit();
        pieces[4].GetComponent<GameDataValue>().SetSpriteInit();
        pieces[5].GetComponent<GameDataValue>().SetSpriteInit();
        pieces[6].GetComponent<GameDataValue>().SetSpriteInit();

        yield return new WaitForSeconds(0.5f);

        // GetSort2 always yields two different digits from 1 to 6, so each character parses to a
        // single position. For "36", the piece whose curPos is 3 gets targPos 6, the piece at 6
        // gets targPos 3, and this loop sets no other piece.
        string sort1 = GetSort2();
        Debug.Log("调换：" + sort1);

        int F1 = int.Parse(sort1[0].ToString());
        int T1 = int.Parse(sort1[1].ToString());

        for (int i = 1; i < pieces.Length; i++)
        {
            if (pieces[i].GetComponent<GameDataValue>().curPos == F1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = T1;
            }
            else if (pieces[i].GetComponent<GameDataValue>().curPos == T1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = F1;
            }
        }

        // Both targets are set before any SetMove call, and SetMove is then called on all six
        // pieces.
        for (int i = 1; i < pieces.Length; i++)
        {
            pieces[i].GetComponent<GameDataValue>().SetMove();
        }


        yield return new WaitForSeconds(0.4f);



        // The same swap step repeats six times in all. Each draw starts from a full pool, so a
        // round can repeat a pair or undo an earlier swap.
        sort1 = GetSort2();
        Debug.Log("调换：" + sort1);

        F1 = int.Parse(sort1[0].ToString());
        T1 = int.Parse(sort1[1].ToString());

        for (int i = 1; i < pieces.Length; i++)
        {
            if (pieces[i].GetComponent<GameDataValue>().curPos == F1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = T1;
            }
            else if (pieces[i].GetComponent<GameDataValue>().curPos == T1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = F1;
            }
        }

        for (int i = 1; i < pieces.Length; i++)
        {
            pieces[i].GetComponent<GameDataValue>().SetMove();
        }

        yield return new WaitForSeconds(0.4f);



        sort1 = GetSort2();
        Debug.Log("调换：" + sort1);

        F1 = int.Parse(sort1[0].ToString());
        T1 = int.Parse(sort1[1].ToString());

        for (int i = 1; i < pieces.Length; i++)
        {
            if (pieces[i].GetComponent<GameDataValue>().curPos == F1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = T1;
            }
            else if (pieces[i].GetComponent<GameDataValue>().curPos == T1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = F1;
            }
        }

        for (int i = 1; i < pieces.Length; i++)
        {
            pieces[i].GetComponent<GameDataValue>().SetMove();
        }

        yield return new WaitForSeconds(0.4f);



        sort1 = GetSort2();
        Debug.Log("调换：" + sort1);

        F1 = int.Parse(sort1[0].ToString());
        T1 = int.Parse(sort1[1].ToString());

        for (int i = 1; i < pieces.Length; i++)
        {
            if (pieces[i].GetComponent<GameDataValue>().curPos == F1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = T1;
            }
            else if (pieces[i].GetComponent<GameDataValue>().curPos == T1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = F1;
            }
        }

        for (int i = 1; i < pieces.Length; i++)
        {
            pieces[i].GetComponent<GameDataValue>().SetMove();
        }


        yield return new WaitForSeconds(0.4f);



        sort1 = GetSort2();
        Debug.Log("调换：" + sort1);

        F1 = int.Parse(sort1[0].ToString());
        T1 = int.Parse(sort1[1].ToString());

        for (int i = 1; i < pieces.Length; i++)
        {
            if (pieces[i].GetComponent<GameDataValue>().curPos == F1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = T1;
            }
            else if (pieces[i].GetComponent<GameDataValue>().curPos == T1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = F1;
            }
        }

        for (int i = 1; i < pieces.Length; i++)
        {
            pieces[i].GetComponent<GameDataValue>().SetMove();
        }

        yield return new WaitForSeconds(0.4f);



        sort1 = GetSort2();
        Debug.Log("调换：" + sort1);

        F1 = int.Parse(sort1[0].ToString());
        T1 = int.Parse(sort1[1].ToString());

        for (int i = 1; i < pieces.Length; i++)
        {
            if (pieces[i].GetComponent<GameDataValue>().curPos == F1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = T1;
            }
            else if (pieces[i].GetComponent<GameDataValue>().curPos == T1)
            {
                pieces[i].GetComponent<GameDataValue>().targPos = F1;
            }
        }

        for (int i = 1; i < pieces.Length; i++)
        {
            pieces[i].GetComponent<GameDataValue>().SetMove();
        }

        yield return new WaitForSeconds(0.4f);

        // Any earlier timer is stopped before the new handle is stored. State 2 then lets
        // GameTimeEvent report a timeout and keeps StartBtnOnClick blocked.
        if (gameEvent != null)
        {
            StopCoroutine(gameEvent);
        }
        gameEvent = StartCoroutine(GameTimeEvent());

        gameIsStart = 2;



    }

    /// <summary>
    /// Pool of positions left to draw. SetSortInit refills it with 1 to 6, and GetSort removes each
    /// value it returns.
    /// </summary>
    public List<int> sortList;
    public void SetSortInit()
    {


        sortList = new List<int>();
        for (int i = 1; i < 7; i++)
        {
            sortList.Add(i);
        }
    }

    /// <summary>
    /// 获取随机排序的数值
    /// </summary>
    /// <returns></returns>
    public string GetSort2()
    {

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();


        // Refilling before the two draws guarantees distinct values. From the pool [1,2,3,4,5,6],
        // index 2 gives 3 and leaves [1,2,4,5,6]; index 4 then gives 6, so the result is "36".
        SetSortInit();

        int F1 = GetSort();
        int T1 = GetSort();



        stringBuilder.Append(F1.ToString());
        stringBuilder.Append(T1.ToString());



        return stringBuilder.ToString();
    }

    /// <summary>
    /// 获取随机排序的数值
    /// </summary>
    /// <returns></returns>
    public string GetSortAll()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();


        SetSortInit();

        // Six draws from one fresh pool use every value exactly once, so the string is a
        // permutation of 1 to 6 read as three disjoint pairs, such as "362514".
        int F1 = GetSort();
        int T1 = GetSort();


        int F2 = GetSort();
        int T2 = GetSort();


        int F3 = GetSort();
        int T3 = GetSort();

        stringBuilder.Append(F1.ToString());
        stringBuilder.Append(T1.ToString());

        stringBuilder.Append(F2.ToString());
        stringBuilder.Append(T2.ToString());


        stringBuilder.Append(F3.ToString());
        stringBuilder.Append(T3.ToString());


        return stringBuilder.ToString();
    }

    public int GetSort()
    {

        // The int overload of Random.Range excludes the maximum, so index covers the whole list.
        // When the pool is null or empty, 0 is returned instead of throwing.
        if (sortList != null && sortList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, sortList.Count);
            int value = sortList[index];
            sortList.RemoveAt(index);
            return value;
        }
        else
        {

            return 0;

        }



    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
