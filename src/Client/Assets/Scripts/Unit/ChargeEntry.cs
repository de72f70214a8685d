/*
 * A charge option showing the diamond amount plus bonus, and the price multiplied by a configured
 * rate with a unit text. Buying only works while the SDK status is Game, and sends
 * SendChargeRequest with the option's iPID. With the "MM" SDK, the stored daily and monthly
 * amounts are checked first against 200 and 2000. If either limit is reached, a confirm box offers
 * web payment instead.
 */
using UnityEngine;

public class ChargeEntry : Obj<G_ChargeData>
{
    public const float width = 700;
    public const float height = 80;

    public const string KEY_PAY_M = "MM-PAY-MONTH";
    public const string KEY_PAY_M_AMNT = KEY_PAY_M + "-AMOUNT";
    public const string KEY_PAY_D = "MM-PAY-DAY";
    public const string KEY_PAY_D_AMNT = KEY_PAY_D + "-AMOUNT";
    public const int MM_DAY_LIMIT = 200;
    public const int MM_MONTH_LIMIT = 2000;

    public UIImageButton btnBuy;
    public UILabel lbDiamond;
    public UILabel lbRMB;

    private void Start()
    {

    }

    private void Update()
    {

    }

    private void OnBtnBuy()
    {
        if (SdkControl.SDKStat != SdkControl.Status.Game) return;

        if (VersionDefine.sdkName == "MM")
        {
            // Both totals are read from PlayerPrefs, with 0 when missing; nothing here updates
            // them.
            int month = PlayerPrefs.GetInt(KEY_PAY_M_AMNT, 0);
            int day = PlayerPrefs.GetInt(KEY_PAY_D_AMNT, 0);

            if (day >= MM_DAY_LIMIT || month >= MM_MONTH_LIMIT)
            {
                // The \0 characters separate the title, the body and two button captions. The
                // first callback starts web payment and the second still sends the charge request.
                MessageBox.Show(
                    MessageBox.MB.CONFIRM,
                    "温馨提示\0" +
                    "因您本日/月短信充值金额可能已超出上限，" +
                    "如需继续充值请点击去网页充值。" +
                    "\0去网页充值\0取消", delegate
                    {
                        /// 网页充值
                        DlgPaySelection.DoSMSPay(0, string.Empty);
                    },
                    delegate
                    {
                        ///短信充值
                        MasterMessage.Send("SendChargeRequest", Data.iPID);
                    });
            }
            else
            {
                MasterMessage.Send("SendChargeRequest", Data.iPID);
            }
        }
        else
            MasterMessage.Send("SendChargeRequest", Data.iPID);
    }

    public override void Init(G_ChargeData data)
    {
        base.Init(data);

        this.lbDiamond.text = data.iDiamond + " + " + data.iExtern;

        int rate;
        // An unparseable rate falls back to 1; for example, iRMB 6 at rate 10 shows 60 followed by
        // the unit text.
        if (!int.TryParse(ResData.getString("charge.rate", "1"), out rate))
        {
            rate = 1;
        }

        string info = ResData.getString("charge.unit", " 元");

        this.lbRMB.text = (data.iRMB*rate).ToString () + info;
    }
}
