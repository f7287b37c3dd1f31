using ByteDance.Union;
using ET;
using ET.AndroidUnity;
using UnityEngine;

/// <summary>
/// On "UI Root/LoginPanel": LoginBtn logs in through the server with the mask up; a good reply
/// becomes the user's data and opens the main panel.
/// </summary>
public class UILoginPanel : MonoBehaviour
{
    public GameObject mask;

    private void Awake()
    {
        mask = transform.Find("Mask").gameObject;
        UIEventListener.Get(transform.Find("LoginBtn").gameObject).onClick = LoginBtnOnClick;
        EventMsgMgr.RegisterEvent(MessageDefine.LoginFish, LoginCallBack);
    }

    public void SetMaskUI(bool show)
    {
        mask.SetActive(show);
    }

    private void LoginBtnOnClick(GameObject go)
    {
        SetMaskUI(true);
        au.RequestServer("login", MessageDefine.LoginFish, "", true);
    }

    private void LoginCallBack(object[] objs)
    {
        string objstr = objs[0] as string;
        if (int.Parse(JsonOperation.GetJsonData(objstr, "errcode")) == 0)
        {
            GlobalOperate.userData = objstr;
            GlobalOperate.isLogin = true;
            GlobalOperate.UILoginPanel.SetActive(false);
            GlobalOperate.UIMainPanel.SetActive(true);
        }
        else
        {
            ToastManager.Instance.ShowToast(JsonOperation.GetJsonData(objstr, "errmsg"));
        }
        SetMaskUI(false);
    }
}
