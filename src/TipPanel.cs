/*
 * A message popup: RemindText sets the message and shows the panel, and the back button hides it;
 * Init must run to bind that button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : UIBase
{
    public Text remindText;
    public UIButton btn_Back;

    public override void Init()
    {
        btn_Back.OnBindEventClick(OnClick);
        base.Init();
    }

    void OnClick(GameObject go)
    {
        if (go == btn_Back.gameObject)
        {
            Hide();
        }
    }

    public void RemindText(string str)
    {
        remindText.text = str;
        Show();
    }
}
