/*
 * Runs the player profile panel. Awake looks up the child widgets and the two AudioSources under
 * UI Root, wires every button and toggle, and stores itself in infoScript. Each time the object is
 * enabled, SetInfo fills in the ID and nickname, starts an avatar download, swaps the banner for
 * the ad view and may queue a delayed GlobalOperate.ShowChaQuanPing call by chance. OnEnable and
 * OnDisable register and unregister ZhuXiaoCallBack as a pair. The ZhuXiao dialog sends a request
 * through au.RequestServer, and a zero errcode in the callback wipes local data and returns to the
 * login panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ET;
using ET.AndroidUnity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class InfoPanelScript : MonoBehaviour
{
    public static float volume = 1;
    public UITexture info_Icon;
    public UILabel info_NickName;
    public UILabel info_PlayerID;
    public UIToggle toggleMusic;
    public UIToggle toggleSound;
    public  AudioSource audioMusic;
    public  AudioSource audioSound;
    public UIButton closeBtn;
    /// <summary>
    /// Static handle to the last instance that ran Awake; it is set only there and is not cleared
    /// in this class.
    /// </summary>
    public static InfoPanelScript infoScript;
    public GameObject yongHuBtn;
    public GameObject yinSiBtn;
    public GameObject zhuXiaoBtn;


    public GameObject zhuXiaoConfirmBtn;
    public GameObject zhuXiaoCancelBtn;
    /// <summary>
    /// Every lookup uses a fixed hierarchy path, so renaming or moving a child makes Find return
    /// null, and the GetComponent call after it throws before the later listeners are wired. The
    /// two AgreeBtn handlers use uGUI Button.onClick, while the rest use NGUI UIEventListener.
    /// </summary>
    private void Awake()
    {
        Debug.Log("个人中心开始");
        closeBtn = transform.Find("Panel/CloseBtn").GetComponent<UIButton>();
        info_Icon = transform.Find("Panel/IconFrame/Icon").GetComponent<UITexture>();
        info_NickName = transform.Find("Panel/NickName").GetComponent<UILabel>();
        info_PlayerID = transform.Find("Panel/PlayerID").GetComponent<UILabel>();
        toggleMusic = transform.Find("Panel/MusicToggle").GetComponent<UIToggle>();
        toggleSound = transform.Find("Panel/SoundToggle").GetComponent<UIToggle>();
        // These sources are found under the scene object UI Root rather than under this panel, so
        // the scene must contain Global/AudioSourceMusic and Global/AudioSourceSound beneath that
        // object.
        audioMusic = GameObject.Find("UI Root").transform.Find("Global/AudioSourceMusic").GetComponent<AudioSource>();
        audioSound = GameObject.Find("UI Root").transform.Find("Global/AudioSourceSound").GetComponent<AudioSource>();

        yongHuBtn = transform.Find("Panel/YongHuXieYi").gameObject;
        yinSiBtn = transform.Find("Panel/YinSiZhengChe").gameObject;
        zhuXiaoBtn = transform.Find("Panel/ZhuXiaoBtn").gameObject;


        zhuXiaoConfirmBtn = transform.Find("Panel/ZhuXiaoPanel/Panel/ConfirmBtn").gameObject;
        zhuXiaoCancelBtn = transform.Find("Panel/ZhuXiaoPanel/Panel/CancelBtn").gameObject;


        transform.Find("Panel/XieYiPanel/Canvas/Image/AgreeBtn").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            transform.Find("Panel/XieYiPanel").gameObject.SetActive(false);
        });
        transform.Find("Panel/YinSiPanel/Canvas/Image/AgreeBtn").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            transform.Find("Panel/YinSiPanel").gameObject.SetActive(false);
        });


        // Assigning onClick replaces any delegate set earlier on the same listener rather than
        // adding a second one.
        UIEventListener.Get(closeBtn.gameObject).onClick = CloseOnClick;
        UIEventListener.Get(yongHuBtn.gameObject).onClick = YongHuOnClick;
        UIEventListener.Get(yinSiBtn.gameObject).onClick = YinSiOnClick;
        UIEventListener.Get(zhuXiaoBtn.gameObject).onClick = ZhuXiaoOnClick;
        UIEventListener.Get(zhuXiaoConfirmBtn.gameObject).onClick = ZhuXiaoConfirmOnClick;
        UIEventListener.Get(zhuXiaoCancelBtn.gameObject).onClick = ZhuXiaoCancelOnClick;
        EventDelegate.Add(toggleMusic.onChange, MusicToggleEvent);
        EventDelegate.Add(toggleSound.onChange, SoundToggleEvent);
        infoScript = this;
        Debug.Log("个人中心结束");



    }

    private void ZhuXiaoCancelOnClick(GameObject go)
    {
        transform.Find("Panel/ZhuXiaoPanel").gameObject.SetActive(false);
    }

    /// <summary>
    /// Local state is left untouched here. Any result is handled in ZhuXiaoCallBack, which OnEnable
    /// registers under the same MessageDefine.ZhuXiao id and OnDisable removes.
    /// </summary>
    private void ZhuXiaoConfirmOnClick(GameObject go)
    {
        au.RequestServer("sendUserOff", MessageDefine.ZhuXiao, "", true);
        
    }


    private void ZhuXiaoOnClick(GameObject go)
    {
        transform.Find("Panel/ZhuXiaoPanel").gameObject.SetActive(true);
    }

    private void YongHuOnClick(GameObject go)
    {
        transform.Find("Panel/XieYiPanel").gameObject.SetActive(true);
    }
    private void YinSiOnClick(GameObject go)
    {
        transform.Find("Panel/YinSiPanel").gameObject.SetActive(true);
    }

    /// <summary>
    /// Deactivating the root object fires OnDisable, which drops the ZhuXiaoCallBack registration.
    /// The banner and ad-view calls here mirror the ones in SetInfo in the opposite direction.
    /// </summary>
    private void CloseOnClick(GameObject go)
    {

        gameObject.transform.Find("Panel").gameObject.SetActive(false);
        gameObject.SetActive(false);
        GlobalOperate.ShowHideADView(false, true);

        BannerAdMng.ShowBanner();
    }

    /// <summary>
    /// A checked toggle mutes the music source and an unchecked one sets it to 0.5. The value is
    /// written straight to the AudioSource and is not stored in PlayerPrefs here.
    /// </summary>
    public void MusicToggleEvent()
    {
        if (!toggleMusic.value)
        {
            audioMusic.volume = 0.5f;
        }
        else
        {
            audioMusic.volume = 0;
        }


    }

    /// <summary>
    /// Same rule as MusicToggleEvent, applied to the sound source: checked gives 0, unchecked gives
    /// 0.5.
    /// </summary>
    public void SoundToggleEvent()
    {
        if (!toggleSound.value)
        {
            audioSound.volume = 0.5f;
        }
        else
        {
            audioSound.volume = 0;
        }


    }
    /// <summary>
    /// Scales the XieYiPanel and YinSiPanel images by SetSceneSize.scale on x and y, with z kept at
    /// 1. Start runs once, so later changes to that scale are not applied.
    /// </summary>
    void Start()
    {
        transform.Find("Panel/XieYiPanel/Canvas/Image").GetComponent<RectTransform>().localScale = new Vector3(SetSceneSize.scale, SetSceneSize.scale, 1);
        transform.Find("Panel/YinSiPanel/Canvas/Image").GetComponent<RectTransform>().localScale = new Vector3(SetSceneSize.scale, SetSceneSize.scale, 1);
    }
    /// <summary>
    /// This runs on every activation, so each reopening refreshes the profile and rolls
    /// SetShowAdByRate again.
    /// </summary>
    void OnEnable()
    {
        SetInfo();
        EventMsgMgr.RegisterEvent(MessageDefine.ZhuXiao, ZhuXiaoCallBack);
    }

    /// <summary>
    /// objs[0] is read as a JSON string. If errcode is not an integer string, int.Parse throws and
    /// neither branch runs. On 0, PlayerPrefs.DeleteAll also erases keys this panel does not own,
    /// such as Game_Level and Game_TiLi used by MainGameUI.
    /// </summary>
    private void ZhuXiaoCallBack(object[] objs)
    {
        string objstr = objs[0] as string;
        Debug.Log(objstr);
        Debug.Log("ZhuXiaoCallBack:" + objstr);

        string errcode = JsonOperation.GetJsonData(objstr, "errcode");
        Debug.Log(errcode);
        if (int.Parse(errcode)==0)
        {
            PlayerPrefs.DeleteAll();
            GlobalOperate.ClearUserData();
            this.gameObject.SetActive(false);
            GlobalOperate.UILoginPanel.gameObject.SetActive(true);
            GlobalOperate.UIMainPanel.gameObject.SetActive(false);

            GlobalOperate.isLogin = false;
            GlobalOperate.UILoginPanel.GetComponent<UILoginPanel>().SetMaskUI(false);
        }
        else
        {
            // Any nonzero code only shows errmsg as a toast, leaving isLogin and the panels
            // unchanged.
            string errmsg = JsonOperation.GetJsonData(objstr, "errmsg");
            ByteDance.Union.ToastManager.Instance.ShowToast(errmsg);
 
        }
    }

    private void OnDisable()
    {
        EventMsgMgr.UnRegisterEvent(MessageDefine.ZhuXiao, ZhuXiaoCallBack);
    }
    /// <summary>
    /// 设置用户信息
    /// </summary>
    public void SetInfo()
    {
        // The avatar download finishes after this method returns, so the ID and nickname appear
        // before the icon changes.
        StartCoroutine(SetTouXiang());
        info_PlayerID.text = GlobalOperate.GetUserData("id");
        info_NickName.text = GlobalOperate.GetUserData("nickname");
        // Panel is reactivated here because CloseOnClick deactivates it separately from the root
        // object.
        gameObject.transform.Find("Panel").gameObject.SetActive(true);
        BannerAdMng.CloseBanner();
        GlobalOperate.ShowHideADView(true, true);
        Debug.Log(" BannerAdMng.CloseBanner()   001");


        SetShowAdByRate();
    }
    public void SetShowAdByRate()
    {

        string rateStr = GlobalOperate.GetUserData("videoInsertRate");
        if (string.IsNullOrEmpty(rateStr))
        {
            rateStr = "0";
        }
        var rateValue = int.Parse(rateStr);
        // The int overload of Random.Range excludes the maximum, so rate runs from 1 to 99. With
        // videoInsertRate 30, the ad is queued for rates 31 to 99, which is 69 draws in 99. An
        // empty value becomes 0 and always queues it, and a value of 99 or more never does.
        var rate = UnityEngine.Random.Range(1, 100);
        Debug.Log("SetShowAdByRate：设定概率为" + rateStr + "实际获取的概率为：" + rate);
        if (rate> rateValue)
        {
            //显示插全屏广告
            StartCoroutine(ShowAd());

        }

    }
    /// <summary>
    /// 播放信息插屏广告
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowAd()
    {
        // videoInsertTime is read as seconds, with 1 as the fallback. float.Parse throws on
        // non-numeric text, which ends the coroutine before ShowChaQuanPing is reached.
        string delay = GlobalOperate.GetUserData("videoInsertTime");
        if (string.IsNullOrEmpty(delay))
        {
            delay = "1";
        }
        Debug.Log("SetShowAdByRate：rate" + delay);
        yield return new WaitForSeconds(float.Parse(delay));
        Debug.Log("SetShowAdByRate：rate--->" + delay);
        GlobalOperate.ShowChaQuanPing(0);
        Debug.Log("SetShowAdByRate：rate--->" + delay);
    }

    public IEnumerator SetTouXiang()
    {
        // An empty avatar skips the request and leaves whatever texture info_Icon already had.
        string avatar = GlobalOperate.GetUserData("avatar");
        if (!string.IsNullOrEmpty(avatar))
        { 
            using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(avatar))
            {

                yield return uwr.SendWebRequest();
                if (uwr.isDone)
                {
                    // On an HTTP or network error the failure is only logged and the icon stays
                    // unchanged.
                    if (uwr.isHttpError == true || uwr.isNetworkError == true)
                    {
                        Debug.Log("头像加载出错");
                    }
                    else
                    {
                        Texture webTexture = DownloadHandlerTexture.GetContent(uwr);
                        info_Icon.mainTexture = webTexture;
                    }
                }
                else
                {
                    Debug.Log("头像的链接错误");
                }
            }
        }

    }
    // Update is called once per frame
    void Update()
    {

    }
}
