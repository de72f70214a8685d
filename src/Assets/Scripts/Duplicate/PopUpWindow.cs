/*
 * Shows confirm boxes for dungeon entry cost, too few diamonds and buying stamina. The static
 * methods name a callback method, which MessageBox invokes on the GameObject saved by Start, so an
 * instance must have started first. m_diamonNum carries the price from the stamina prompt to
 * BuyStamina.
 */
using UnityEngine;

public class PopUpWindow : MonoBehaviour {

    static GameObject gGameObject = null;
    static int m_diamonNum;

    void Start()
    {
        gGameObject = this.gameObject;
    }

	void Update () {
	
	}

    /// <summary>
    /// 浏览进入弹出框回调函数
    /// </summary>
    public static void PopUpDiamonFee()
    {
        // The prompt shows the absolute diamond count, so a negative stored cost still reads as a
        // positive price.
        MessageBox.Show(MessageBox.MB.F_CONFIRM, "需要花费" + Mathf.Abs(WndEnemyInfo.m_DiamondNum) + "钻石进入副本？", gGameObject, "BattleEntry", null);
    }

    void BattleEntry()
    {
        WndEnemyInfo.CheckBattle();
    }

    /// <summary>
    /// 浏览钻石不足的弹出框
    /// </summary>
    public static void PopUpDiamondAskBuy()
    {
        MessageBox.Show(MessageBox.MB.F_CONFIRM, "您的钻石不足，是否进行充值?", gGameObject, "Recharge", null);
    }

    void Recharge()
    {
        MasterWnd.Create("WndCharge");
    }

	/// <summary>
	/// 弹出体力不足购买体力窗口
	/// </summary>
    public static void PopUpStaminaAskBuy(int diamonNum)
    {
        m_diamonNum = diamonNum;
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(804, ref valueRange);
        // The stamina amount shown is the minimum of value-range entry 804.
        MessageBox.Show(MessageBox.MB.F_CONFIRM, "体力不足，是否花费" + Mathf.Abs(diamonNum) + "个钻石购买" + (valueRange.fMinVal) + "点体力？", gGameObject, "BuyStamina", null);
    }

    void BuyStamina()
    {
        CMD_G_BuyStatmina BuyStamina = new CMD_G_BuyStatmina();
        BuyStamina.dwUserID = PlayerInfo.m_dwGameID;
        // The stored value is sent as it is, with its sign, while the prompt showed its absolute
        // value.
        BuyStamina.iDiamod = m_diamonNum;
        byte[] tmpMsg = Converter.Struct2Bytes(BuyStamina);
        HandleGameNetMessage.SendNetData(tmpMsg, CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_BUY_STATMINA); 
    }
}
