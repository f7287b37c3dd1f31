/*
 * Keeps the main panel's stamina, star and level labels in step with stored values. Awake caches
 * the three labels and wires InfoBtn, and Start fills each label once. Each Set method then
 * refreshes one label when other code, such as TanCuanPanel, changes the value behind it. Stamina
 * is kept in PlayerPrefs as a string and stars as an int.
 */
using UnityEngine;

/// <summary>On "UI Root/MainPanel": stamina, stars and level, and InfoBtn, which opens the profile.</summary>
public class MainInfoPanel : MonoBehaviour
{
    public static MainInfoPanel instance;
    public UILabel tiLiLabel;
    public UILabel hongBaoLabel;
    public UILabel lvLabel;

    private void Awake()
    {
        instance = this;
        tiLiLabel = transform.Find("TiLi").GetComponent<UILabel>();
        hongBaoLabel = transform.Find("HongBao").GetComponent<UILabel>();
        lvLabel = transform.Find("Lv").GetComponent<UILabel>();
        UIEventListener.Get(transform.Find("InfoBtn").gameObject).onClick = InfoBtnOnClick;
    }

    void Start()
    {
        SetTiLi();
        SetHongBao();
        SetLv();
    }

    private void InfoBtnOnClick(GameObject go)
    {
        transform.parent.Find("InfoPanel").gameObject.SetActive(true);
    }

    public void SetTiLi()
    {
        string tili = PlayerPrefs.GetString("Game_TiLi");
        // A stamina that was never stored reads back as an empty string and is shown as 0.
        tiLiLabel.text = string.IsNullOrEmpty(tili) ? "0" : tili;
    }

    public void SetHongBao()
    {
        hongBaoLabel.text = PlayerPrefs.GetInt("Game_HongBao").ToString();
    }

    public void SetLv()
    {
        // Reads MainGameUI.instance, so that object must have woken before this Start runs.
        lvLabel.text = "第" + MainGameUI.instance.GetGameLevel() + "关";
    }

    /// <summary>Adds 0 to 3 stars; returns how many as text, "" for none.</summary>
    public string SetHongBaoAddRandrom()
    {
        int add = Random.Range(0, 4);
        if (add == 0)
        {
            return "";
        }
        PlayerPrefs.SetInt("Game_HongBao", PlayerPrefs.GetInt("Game_HongBao") + add);
        return add.ToString();
    }
}
