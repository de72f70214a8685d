/*
 * Lets the player pick a payment channel for a pending order and hands the amount and order number
 * to the Android activity. The amount and order are kept in static fields that Create fills once
 * the dialog prefab is loaded. Start reads the amount for the cost label. The SMS, Alipay and card
 * buttons each pass that same pair on to a different channel. Because the fields are static, every
 * open instance shares them and the most recent Create call wins.
 */
using UnityEngine;
using System;

public class DlgPaySelection : BaseDlg 
{
	/// <summary>
	/// Order amount shown on the cost label and passed to every channel; SMS only accepts an amount
	/// of exactly 10.
	/// </summary>
	public static int iRMB = 0;
	public static string OrderNo = string.Empty;

	public UIButton btnClose;
	public UIImageButton btnSMS;
	public UIImageButton btnAliPay;
	public UIImageButton btnCard;
	public UILabel lbCost;

	// Use this for initialization
	void Start () {
		GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose");
		GlobalMethod.RegistObjectMessage(btnSMS.gameObject, gameObject, "OnButtonSMS");
		GlobalMethod.RegistObjectMessage(btnAliPay.gameObject, gameObject, "OnButtonAliPay");
		GlobalMethod.RegistObjectMessage(btnCard.gameObject, gameObject, "OnButtonCard");

		lbCost.text = "[0e7300]应付金额 ：[-][ff1111]" + iRMB + "元[-]";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnButtonSMS()
    {
        // SMS payment is offered only while the activity entry of type 28 is current; otherwise a
        // toast reports it as unavailable.
        ActivitiesData atData = ActivitiesData.GetCurDataByType(28);
        if (atData != null)
        {
            if (iRMB == 10)
               DoSMSPay(iRMB, OrderNo);
            else 
                Toast.Show(string.Format("短信支付仅支持10元订单", iRMB), null, "DynamicPrefabs/UIToast/Toast");
        }
        else
            Toast.Show("短信支付未开启", null, "DynamicPrefabs/UIToast/Toast");
    }

    void OnButtonAliPay()
    {
        // Gets the Unity player's current Android activity and calls its StartPay with the amount
        // and the order number wrapped as a java.lang.String, then closes this dialog.
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject _activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                AndroidJavaObject _order = new AndroidJavaObject("java.lang.String", OrderNo);
                _activity.Call("StartPay", iRMB, _order);
            }
        }
        Destroy(gameObject);
    }

	/// <summary>
	/// Opens the card-charge dialog under the message-box panel with the same amount and order,
	/// then removes this dialog.
	/// </summary>
	void OnButtonCard() {
		DlgCardCharge.Create(GameObject.Find("PanelUI 2 MessageBox"), iRMB, OrderNo);
		Destroy(gameObject);
	}

	public static void Create(GameObject parent, int iRMB, string OrderNo) {
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/DlgPaySelection", 
            delegate(GameObject go)
            {
				// Stored in the statics rather than on the instance, so Start and the button
				// handlers can read them without a reference to the loaded object.
				DlgPaySelection.iRMB = iRMB;
				DlgPaySelection.OrderNo = OrderNo;
            });
	}

	public static void DoSMSPay(int rmb, string order)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject _activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				AndroidJavaObject _order = new AndroidJavaObject("java.lang.String", order);
				_activity.Call("StartBilling", rmb, _order);
			}
		}
	}
	
	/// <summary>
	/// Differs from the button path in that it sends a third argument: a JSON string with the
	/// player's game ID under "uid".
	/// </summary>
	public static void DoSDKPay(int pid, int rmb, string order)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject _activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				LiteJson json = new LiteJson();
				json["uid"] = PlayerInfo.m_dwGameID;
				string ext = json.ToString();
				_activity.Call("StartPay", rmb, order, ext);
			}
		}
	}
}
