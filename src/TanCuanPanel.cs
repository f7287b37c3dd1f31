/*
 * Holds the LingQu4 reward box: Awake caches it and wires its button, and ShowPanelByLingQu4 opens
 * it. The button adds 5 stamina, refreshes the main panel's label and closes the box.
 */
using UnityEngine;

/// <summary>On "UI Root/TanCuanPanel": the pop-ups; LingQu4 gives 5 stamina.</summary>
public class TanCuanPanel : MonoBehaviour
{
    public static TanCuanPanel tanCuanScript;
    public GameObject lingQu4;

    private void Awake()
    {
        tanCuanScript = this;
        lingQu4 = transform.Find("LingQu4").gameObject;
        UIEventListener.Get(transform.Find("LingQu4/LingQuBtn").gameObject).onClick = LingQuBtnOnClick;
    }

    public void ShowPanelByLingQu4()
    {
        lingQu4.SetActive(true);
    }

    private void LingQuBtnOnClick(GameObject go)
    {
        string tili = PlayerPrefs.GetString("Game_TiLi");
        // Missing stamina counts as 0, so the first claim stores "5".
        int value = string.IsNullOrEmpty(tili) ? 0 : int.Parse(tili);
        PlayerPrefs.SetString("Game_TiLi", (value + 5).ToString());
        MainInfoPanel.instance.SetTiLi();
        lingQu4.SetActive(false);
    }
}
