/*
 * Shows a reward popup with two fixed slots. Callers fill AwardPath and AwardCount, then call
 * ShowAward, which reveals each slot whose count is nonzero. The gain button clears both slots,
 * hides their containers and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardPanel : UIBase
{
    public UIButton btnGain;
    [HideInInspector]
    public string[] AwardPath;
    [HideInInspector]
    public int[] AwardCount;
    public Image[] spriteArray;

    /// <summary>
    /// Both arrays are created here with length 2, so callers must not fill slots before Init has
    /// run.
    /// </summary>
    public override void Init()
    {
        AwardPath = new string[2];
        AwardCount = new int[2];
        btnGain.OnBindEventClick(OnClick);
        base.Init();
    }

    void OnClick(GameObject go)
    {
        if (btnGain.gameObject == go)
        {
            for (int i = 0; i < 2; i++)
            {
                AwardPath[i] = string.Empty;
                AwardCount[i] = 0;
                spriteArray[i].transform.parent.gameObject.SetActive(false);
            }
            this.Hide();
        }
    }

    public void ShowAward()
    {
        for (int i = 0; i < 2; i++)
        {
            if (AwardCount[i] != 0)
            {
                spriteArray[i].transform.parent.gameObject.SetActive(true);
                spriteArray[i].sprite = Resources.Load<SpriteHolder>(AwardPath[i]).pSprite;
                spriteArray[i].SetNativeSize();
                spriteArray[i].transform.GetChild(0).GetComponent<Text>().text = "x" + AwardCount[i];
            }
        }
        Show();
    }
}
