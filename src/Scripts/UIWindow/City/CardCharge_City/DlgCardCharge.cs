/*
 * Collects a prepaid card number and password, limits the face-value checkboxes to those the
 * chosen card type accepts, and sends a signed direct card-charge request to the payment gateway.
 * Create loads the prefab and sets the amount and order number on it. The card-type handler sets
 * CardCode and lays out the valid face values, and enables the charge button only when the
 * requested amount is among them. OnButtonCharge builds and signs the request in yeepay. OnPayResp
 * parses the reply into payResult, which Update then uses to show the outcome and close the
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DlgCardCharge : BaseDlg
{
    public UIButton btnOther;
    public UIImageButton btnCharge;
    public UIButton btnClose;
    public UIInput inputNo;
    public UIInput inputPsd;
    public UILabel lbTip;
    public UICheckbox[] ckCardType;

    /// <summary>
    /// Top-left anchor of the face-value grid; AdjustButton offsets each visible checkbox from here
    /// by Width per column and Height per line, with row checkboxes on each line.
    /// </summary>
    Vector3 originPos = new Vector3(-140, 50, 0);
    /// <summary>
    /// The nine face-value checkboxes, filled in Start; their GameObject names must be plain
    /// integers because OnCardTypeChange parses them with int.Parse.
    /// </summary>
    List<UICheckbox> listCheck = new List<UICheckbox>();
    int Width = 140;
    int Height = 50;
    int row = 3;

    /// <summary>
    /// iRMB and OrderNo are assigned in Create's load callback; CardCode stays empty until
    /// OnCardTypeChange handles a checked card type.
    /// </summary>
    int iRMB;
    string OrderNo;
    string CardCode = string.Empty;

    /// <summary>
    /// Face values each card type accepts; OnCardTypeChange shows only the checkboxes whose names
    /// appear in the chosen list.
    /// </summary>
    static List<int> listSZX = new List<int>() { 10, 20, 30, 50, 100, 200, 300, 500, 1000 };
    static List<int> listUNICOM = new List<int>() { 20, 30, 50, 100, 300, 500 };
    static List<int> listTELECOM = new List<int>() { 50, 100 };
    /// <summary>
    /// Maps card display names to the card-type codes sent as pd_FrpId; only three of these entries
    /// are looked up in this class.
    /// </summary>
    static Dictionary<string, string> dictCardCode = new Dictionary<string, string>()
    {
        { "骏网一卡通", "JUNNET"},
        { "盛大卡","SNDACARD"},
        { "神州行","SZX"},
        { "征途卡","ZHENGTU"},
        { "Q币卡","QQCARD"},
        { "联通卡","UNICOM"},
        { "久游卡","JIUYOU"},
        { "易宝e卡通","YPCARD"},
        { "网易卡","NE TEASE"},
        { "完美卡","WANMEI"},
        { "搜狐卡","SOHU"},
        { "电信卡","TELECOM"},
        { "纵游一卡通","ZONGYOU"},
        { "天下一卡通","TIANXIA"},
        { "天宏一卡通","TIANHONG"},
    };

    /// <summary>
    /// merchantId goes into both the signed string and the request body; keyValue is only used as
    /// the HMAC key in yeepay.
    /// </summary>
    static string nodeAuthorizationURL = "https://www.yeepay.com/app-merchant-proxy/command.action";
    static string merchantId = "YOUR_MERCHANT_ID";
    static string keyValue = "YOUR_MERCHANT_KEY";

    private void Start()
    {
        // Clicks are routed by method name to the handlers on this component.
        GlobalMethod.RegistObjectMessage(btnOther.gameObject, gameObject, "OnButtonOther", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnCharge.gameObject, gameObject, "OnButtonCharge", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
        // Lookup is by child path under 2board, so renaming a child in the prefab makes Find
        // return null and the GetComponent call throw.
        listCheck.Add(transform.Find("2board/10").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/20").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/30").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/50").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/100").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/200").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/300").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/500").GetComponent<UICheckbox>());
        listCheck.Add(transform.Find("2board/1000").GetComponent<UICheckbox>());
        InitDisplay();
    }

    private void Update()
    {
        // OnPayResp only stores the parsed reply; the reply is acted on here, where the waiting
        // indicator is hidden, the outcome reported and the dialog destroyed, so it is handled
        // once.
        if (null != payResult)
        {
            NetWaiting.Hide();
            NotifyResult(payResult);
            Destroy(gameObject);
        }
    }

    private void InitDisplay()
    {
        foreach (UICheckbox check in listCheck)
        {
            // Gives every face-value checkbox the same background and check-mark sprites.
            check.transform.Find("Background").GetComponent<UISprite>().spriteName = "bt_hui";
            check.checkSprite.spriteName = "bt_lv";
        }
    }

    void OnButtonOther()
    {
        // Hands the same amount and order number back to the payment-method selection dialog
        // before closing this one.
        DlgPaySelection.Create(transform.parent.gameObject, iRMB, OrderNo);
        Destroy(gameObject);
    }

    void OnButtonCharge()
    {
        // Only emptiness is checked; the card number and password are otherwise sent as typed.
        if (string.IsNullOrEmpty(inputNo.text) || string.IsNullOrEmpty(inputPsd.text))
        {
            Toast.Show("请输入正确的卡号和密码！");
        }
        else
        {
            yeepay(iRMB, OrderNo, CardCode);
        }
    }

    void AdjustButton(UICheckbox ck, int index, bool check)
    {
        // Face-value checkboxes are not clickable: the amount comes from iRMB, and the checkbox
        // only marks it.
        ck.GetComponent<BoxCollider>().enabled = false;
        ck.transform.localPosition = originPos + new Vector3(index % row * Width, -(index / row) * Height, 0);
        // Only a matching face value checks its box; this also replaces the warning set by
        // OnCardTypeChange with a confirmation of the amount and re-enables the charge button.
        if (check)
        {
            ck.isChecked = check;
            lbTip.text = "请确认您的充值卡面额是" + iRMB;
            GlobalMethod.SetColliderEnable(btnCharge.gameObject, true);
        }
        else
        {
        }
    }

    void OnCardTypeChange(bool bChecked)
    {
        // Uncheck events are ignored; the first checked card-type box decides CardCode and the
        // face-value list, and the break further down stops the search there.
        if (bChecked)
        {
            foreach (UICheckbox check in ckCardType)
            {
                if (check.isChecked)
                {
                    List<int> listIRMB = null;
                    switch (check.name)
                    {
                        case "1Button - SZX":
                        // Any unrecognised checkbox name falls through to the default and is
                        // treated like the first card type.
                        default:
                            CardCode = dictCardCode["神州行"];
                            listIRMB = listSZX;
                            break;

                        case "2Button - UNICOM":
                            CardCode = dictCardCode["联通卡"];
                            listIRMB = listUNICOM;
                            break;

                        case "3Button - TELECOM":
                            CardCode = dictCardCode["电信卡"];
                            listIRMB = listTELECOM;
                            break;
                    }
                    int index = 0;
                    // Assume no match first, so warn and disable charging; AdjustButton undoes
                    // both when a visible face value equals iRMB. With the second card type and
                    // iRMB 100, the boxes 20, 30, 50 and 100 take indices 0 to 3, 100 is checked
                    // and charging is enabled; with iRMB 10 nothing matches and the warning stays.
                    lbTip.text = "[FF0000]没有面额为" + iRMB + "的充值卡！[-]";
                    GlobalMethod.SetColliderEnable(btnCharge.gameObject, false);
                    foreach (UICheckbox ck in listCheck)
                    {
                        int irmb = int.Parse(ck.name);
                        if (listIRMB.Contains(irmb))
                        {
                            ck.gameObject.SetActive(true);
                            // index only advances for visible boxes, so the grid has no gaps where
                            // face values are hidden.
                            AdjustButton(ck, index++, irmb == iRMB);
                        }
                        else
                        {
                            ck.gameObject.SetActive(false);
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Set by OnPayResp and consumed by Update; null means no usable reply yet.
    /// </summary>
    com.yeepay.nobankcardbean.SZXResult payResult = null;
    private void OnPayResp(string reqUri, string reqResult, System.Exception e)
    {
        if (reqUri != null && reqResult != null)
        {
            // Each reply field is looked up by name in the response text, with '\n' separating the
            // entries.
            String r0_Cmd = com.yeepay.common.FormatQueryString.GetQueryString("r0_Cmd", reqResult, '\n');
            String r1_Code = com.yeepay.common.FormatQueryString.GetQueryString("r1_Code", reqResult, '\n');
            String r6_Order = com.yeepay.common.FormatQueryString.GetQueryString("r6_Order", reqResult, '\n');
            String rq_ReturnMsg = com.yeepay.common.FormatQueryString.GetQueryString("rq_ReturnMsg", reqResult, '\n');
            String hmac = com.yeepay.common.FormatQueryString.GetQueryString("hmac", reqResult, '\n');

            // If building the result throws, the error is only logged and payResult stays null, so
            // Update does not close the dialog.
            try
            {
                payResult = new com.yeepay.nobankcardbean.SZXResult(r0_Cmd, r1_Code, r6_Order, rq_ReturnMsg, hmac, reqUri, reqResult);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.ToString());
            }
        }
        else
        {
            // A null URI or null body is reported to the player as no network connection.
            Debug.Log("HttpWebRequest Fail");
            Toast.Show("没有网络连接");
        }
    }

    private void NotifyResult(com.yeepay.nobankcardbean.SZXResult result)
    {
        // R1_Code "1" means the request was accepted; the codes below pick a reason suffix, and
        // any unlisted code falls back to a generic message.
        if (result.R1_Code == "1")
        {
            Debug.Log("非银行卡支付请求提交成功");
            Debug.Log("商户订单号:" + result.R6_Order);
            Toast.Show("提交成功");
        }
        else
        {
            string reason1 = "非银行卡支付请求提交失败 [" + result.R1_Code + "]" + result.Rq_ReturnMsg;
            string reason = string.Empty;
            if (result.R1_Code == "11")
            {
                reason = "-订单号重复";
            }
            else if (result.R1_Code == "7")
            {
                reason = "-卡密无效";
            }
            else if (result.R1_Code == "61")
            {
                reason = "-账户未开通";
            }
            else if (result.R1_Code == "66")
            {
                reason = "-支付金额有误";
            }
            else if (result.R1_Code == "95")
            {
                reason = "-支付方式未开通";
            }
            else if (result.R1_Code == "112")
            {
                reason = "-业务状态不可用，未开通此类卡业务";
            }
            else if (result.R1_Code == "8001")
            {
                reason = "-卡面额组填写错误";
            }
            else if (result.R1_Code == "8002")
            {
                reason = "-卡号密码为空或者数量不相等（使用组合支付时）";
            }
            else
            {
                reason = "未知错误";
            }
            MessageBox.Show(MessageBox.MB.ERR, reason1 + "\0" + reason);
        }
    }

    private string UrlEncode(string inStr)
    {
        // Percent-encodes as UTF-8 so that non-ASCII text and reserved characters such as '&' or
        // '=' in card numbers or passwords cannot split the query string.
        return WWW.EscapeURL(inStr, System.Text.Encoding.UTF8);
    }

    private void yeepay(int iRMB, string orderNo, string cardType)
    {
        // The order amount and the card's declared face value are the same iRMB passed to Create.
        string p2_Order = orderNo;
        string p3_Amt = iRMB.ToString();
        string p4_verifyAmt = "1";
        string p5_Pid = "Diamond";
        string p6_Pcat = "";
        string p7_Pdesc = "";
        string p8_Url = "http://plat.payhost.example:8000";
        string pa_MP = string.Empty;
        string pa8_cardNo;
        string pa9_cardPwd;

        string pa7_cardAmt = iRMB.ToString();
        pa8_cardNo = inputNo.text;
        pa9_cardPwd = inputPsd.text;
        string pd_FrpId = cardType;
        string pr_NeedResponse = "1";
        // The player's game ID is sent as the user ID; the registration time is sent empty.
        string pz_userId = PlayerInfo.m_dwGameID.ToString();
        string pz1_userRegTime = string.Empty;

        //对支付请求数据进行加密得到Hmac，用于判断请求数据是否发生改变
        string hmacSource = "ChargeCardDirect" + merchantId
            + p2_Order + p3_Amt + p4_verifyAmt + p5_Pid + p6_Pcat + p7_Pdesc
            + p8_Url + pa_MP + pa7_cardAmt + pa8_cardNo + pa9_cardPwd
            + pd_FrpId + pr_NeedResponse + pz_userId + pz1_userRegTime;
        // The signed string uses the raw field values in the same order as the body below, with no
        // separators. Changing that order, adding a field to only one of the two, or signing
        // encoded values yields a different signature.
        string hmac = com.yeepay.common.Digest.HmacSign(hmacSource, keyValue);

        //把数据对象中的请求数据字段和hamc封装为httpRequest对象
        string requestBodyStr = ("p0_Cmd=" + "ChargeCardDirect");
        // Only some fields are URL-encoded; the order number, amount, card type, flags, user ID
        // and hmac are appended as they are.
        requestBodyStr = (requestBodyStr + ("&p1_MerId=" + merchantId));
        requestBodyStr = (requestBodyStr + ("&p2_Order=" + p2_Order));
        requestBodyStr = (requestBodyStr + ("&p3_Amt=" + p3_Amt));
        requestBodyStr = (requestBodyStr + ("&p4_verifyAmt=" + p4_verifyAmt));
        requestBodyStr = (requestBodyStr + ("&p5_Pid=" + UrlEncode(p5_Pid)));
        requestBodyStr = (requestBodyStr + ("&p6_Pcat=" + UrlEncode(p6_Pcat)));
        requestBodyStr = (requestBodyStr + ("&p7_Pdesc=" + UrlEncode(p7_Pdesc)));
        requestBodyStr = (requestBodyStr + ("&p8_Url=" + UrlEncode(p8_Url)));
        requestBodyStr = (requestBodyStr + ("&pa_MP=" + UrlEncode(pa_MP)));
        requestBodyStr = (requestBodyStr + ("&pa7_cardAmt=" + UrlEncode(pa7_cardAmt)));
        requestBodyStr = (requestBodyStr + ("&pa8_cardNo=" + UrlEncode(pa8_cardNo)));
        requestBodyStr = (requestBodyStr + ("&pa9_cardPwd=" + UrlEncode(pa9_cardPwd)));
        requestBodyStr = (requestBodyStr + ("&pd_FrpId=" + pd_FrpId));
        requestBodyStr = (requestBodyStr + ("&pr_NeedResponse=" + pr_NeedResponse));
        requestBodyStr = (requestBodyStr + ("&pz_userId=" + pz_userId));
        requestBodyStr = (requestBodyStr + ("&pz1_userRegTime=" + UrlEncode(pz1_userRegTime)));
        requestBodyStr = (requestBodyStr + ("&hmac=" + hmac));

        Debug.Log(nodeAuthorizationURL);

        // The body is sent with method GET; the waiting indicator shown next stays up until Update
        // hides it after a result arrives.
        HttpRequester.SendRequest(nodeAuthorizationURL, requestBodyStr, "GET", null, OnPayResp);
        NetWaiting.Show(0, 0);
    }

    public static void Create(GameObject parent, int iRMB, string OrderNo)
    {
        // The amount and order number are assigned in the loader's callback, on the component of
        // the newly created instance.
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/DlgCardCharge", null, delegate (GameObject go)
        {
            DlgCardCharge dlg = go.GetComponent<DlgCardCharge>();
            dlg.iRMB = iRMB;
            dlg.OrderNo = OrderNo;
        });
    }
}
