/*
 * Takes a CD key typed by the player and sends it to the server on OK. An empty field only shows a
 * toast and sends nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CDKeyPanel : MasterWnd
{
    public GameObject m_btOK;
    public UIInput m_inputCDKey;
    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick);
    }
	
	void Update () {
	
	}

    public static void Create()
    {
        MasterWnd.Create("Activities/CDKeyPanel");
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 0;
        InitPanel();
    }

    void InitPanel()
    {
    }

    void ClickOK()
    {
        // Only the empty string is rejected here. Any other text, including spaces, is sent as
        // typed.
        if (m_inputCDKey.text != string.Empty)
        {
            ActivitiesNetMsg.SendCDKeyRequest(m_inputCDKey.text);
        }
        else
        {
            Toast.Show("CDKey不能为空哦！");
        }
    }
}
