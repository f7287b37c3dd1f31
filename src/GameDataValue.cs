using UnityEngine;

/// <summary>
/// On each piece "Panel/Item1..6" of the round: data is the piece's number (1 hides the prize),
/// curPos the anchor it stands on, targPos the anchor it moves to.
/// </summary>
public class GameDataValue : MonoBehaviour
{
    public int data;
    public int curPos;
    public int targPos;

    public void SetData(int i)
    {
        data = i;
    }

    public void SetPositionInit()
    {
        curPos = targPos = data;
        transform.localPosition = MainGameUI.instance.anchors[data].transform.localPosition;
    }

    /// <summary>Shows the prize under the piece that holds it.</summary>
    public void SetSpriteShow()
    {
        transform.Find("Sprite").gameObject.SetActive(data == 1);
    }

    public void SetSpriteInit()
    {
        transform.Find("Sprite").gameObject.SetActive(false);
    }

    public void SetMove()
    {
        transform.localPosition = MainGameUI.instance.anchors[targPos].transform.localPosition;
        curPos = targPos;
    }

    /// <summary>The player's pick, taken only while the round is on.</summary>
    void OnClick()
    {
        if (MainGameUI.instance.gameIsStart != 2)
        {
            return;
        }
        SetSpriteShow();
        MainGameUI.instance.GameRotateResult(data == 1);
    }
}
