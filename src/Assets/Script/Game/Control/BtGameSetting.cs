/*
 * On click, opens the WndSetting window through MasterWnd.Create.
 */
using UnityEngine;

public class BtGameSetting : MonoBehaviour 
{
    void OnClick()
    {
        MasterWnd.Create("WndSetting", null, null);
    }

}
