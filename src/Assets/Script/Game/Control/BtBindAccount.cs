/*
 * On click, shows a toast and stops if the account is already bound or the login type is None or
 * RegisterLogin; otherwise destroys WndSetting and opens BindAccount.
 */
using UnityEngine;

public class BtBindAccount : MonoBehaviour
{
    void OnClick()
    {
        if (PlayerInfo.GetFastLoginState() == E_FastLoginState.eBinded || PlayerInfo.m_loginType == E_LoginType.None || PlayerInfo.m_loginType == E_LoginType.RegisterLogin)
        {
            Toast.Show("您暂时没有需要绑定的账号！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        GameObject.Destroy(GameObject.Find("WndSetting"));
        BindAccount.Create();
    }
}
