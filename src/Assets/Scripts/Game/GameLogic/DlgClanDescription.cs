/*
 * Help dialog that only closes through its exit button. Show adds it under a parent.
 */
using UnityEngine;

public class ClanDlgDescription : BaseDlg
{

    public UIButton btnExit;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnExit.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);

    }

    void Update()
    {
       
    }

    public static void Show(GameObject parent)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgDescription");
    }
}
