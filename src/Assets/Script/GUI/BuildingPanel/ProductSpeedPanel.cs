/*
 * Shows a building's production progress and the diamond cost to speed it up. Create loads the
 * prefab and sets the building data, then UpdateData fills the name, income, icon and cost and
 * seeds the slider. Building ID 10 seeds it from InfoProductCave and every other building from
 * InfoProduct. Update advances the slider locally every fTotalTime seconds and redraws the cost.
 * ClickSpeed either reports missing diamonds or asks for confirmation, with the answer routed to
 * CityMain's "SendProductSpeedEx". UpdateDisplay closes the panel once the building leaves
 * eProducting.
 */
using UnityEngine;

//===============================生产加速界面
public class ProductSpeedPanel : MasterWnd
{
    public UISlider m_slider;                   //进度条
    public GameObject m_btSpeed;                //加速按钮
    public PropItem m_propDiamond;              //钻石模版
    public CityTime m_time;                     //进度条模版
    public UISprite m_spProductIcon;            //资源图片
    public UILabel m_lbNameGrade;               //名字，等级
    public UILabel m_lbGet;                     //收获

    private BuildingDataInfo m_buildingData;        //存档
    /// <summary>
    /// Sums Time.deltaTime and is reset to 0 each time it passes fTotalTime.
    /// </summary>
    private float fIndexTime;                       //临时记时器
    /// <summary>
    /// Elapsed production seconds; divided by m_fTotalPrograss to give the slider value.
    /// </summary>
    private float m_fCurPrograss;                   //当前进度
    private float m_fTotalPrograss;                 //进度总值
    float	fTotalTime = 2f;                        //钻石数据更新时间
    //===============================显示面板

    static public void Create(int iBuildingID)
    {
        Create("BuildingPanel/ProductSpeedPanel", null, (GameObject go) =>
		{
			ProductSpeedPanel ProductSpeedPanel = go.GetComponent<ProductSpeedPanel>();

			ProductSpeedPanel.m_buildingData = BuildingManager.GetBuildingData(iBuildingID);
            ProductSpeedPanel.UpdateData();
        });
    }

    void Update()
    {
        // With fTotalTime 2, once more than 2 seconds have passed the progress grows by exactly 2,
        // and any time beyond 2 is dropped by the reset.
        fIndexTime += Time.deltaTime;
        if (fIndexTime > fTotalTime)
        {
            // The stored cost is negative and is negated for display.
            int iDiamond = -m_buildingData.iProductSpeedDiamond;
            CMD_G_MasterData master = TownMain.GetMasterInfo();
            fIndexTime = 0;
            G_NomalValue friendData = new G_NomalValue();
            friendData.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
            friendData.iID = ScriptInfo.VALUE_TYPE_DIAMOND;
            friendData.iCount = iDiamond;
            m_propDiamond.SetInfoNew(friendData);
            m_fCurPrograss += fTotalTime;
            m_slider.sliderValue = m_fCurPrograss / m_fTotalPrograss;
        }
    }

    void UpdateData()
    {
        m_lbNameGrade.text = "[fff6bb]" + m_buildingData.strBuildingName + " LV" + m_buildingData.iBuildingGrade + "[-]";
        // Income from GetProductCount, formatted by GlobalMethod.FormatValue.
        m_lbGet.text = "收入:" + GlobalMethod.FormatValue(m_buildingData.GetProductCount());

        m_spProductIcon.spriteName = 
            BuildingDefine.GetTypeDefine(m_buildingData.iBuildingType).strProductIcon;
        m_spProductIcon.MakePixelPerfect();

        //加速花费
        G_NomalValue friendData = new G_NomalValue();
        friendData.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
        friendData.iID = ScriptInfo.VALUE_TYPE_DIAMOND;
        friendData.iCount = -m_buildingData.iProductSpeedDiamond;
        m_propDiamond.SetInfoNew(friendData);
        //btn
        GlobalMethod.RegistObjectMessage(
            m_btSpeed, gameObject, "ClickSpeed", UIButtonMessage.Trigger.OnClick);

        // ID 10 reads its total time from a different data block, so it needs its own init.
        if (m_buildingData.iBuildingID == 10)
            PetCaveProductInit();
        else
            NomalProductInit();
    }

    //宠物洞窟生产加速数据初始化
    private void PetCaveProductInit()
    {
        //进度条,加速
        G_PetCave productInfo = m_buildingData.InfoProductCave;
        // The float cast avoids integer division; with iCostTime 600 and 150 seconds left the
        // slider is 450 / 600 = 0.75.
        m_slider.sliderValue = (productInfo.iCostTime - m_buildingData.iProductTimeLeft) / (float)productInfo.iCostTime;
        m_time.SetTime(m_buildingData.iProductTimeLeft, false);
        m_fCurPrograss = productInfo.iCostTime - m_buildingData.iProductTimeLeft;
        m_fTotalPrograss = productInfo.iCostTime;
    }

    //普通建筑生产加速数据初始化
    private void NomalProductInit()
    {
        //进度条,加速
        G_BuildingProductInfo productInfo = m_buildingData.InfoProduct;
        // Same calculation as the cave branch, using productInfo.iTime as the total.
        m_slider.sliderValue = (productInfo.iTime - m_buildingData.iProductTimeLeft) / (float)productInfo.iTime;
        m_time.SetTime(m_buildingData.iProductTimeLeft, false);
        m_fCurPrograss = productInfo.iTime - m_buildingData.iProductTimeLeft;
        m_fTotalPrograss = productInfo.iTime;
    }

    //加速按钮点击事件
    void ClickSpeed()
    {
        //钻石不足弹出提示
        CMD_G_MasterData master = TownMain.GetMasterInfo();
        int iValue = m_buildingData.iProductSpeedDiamond;
        // iValue is negative; holding 30 diamonds against a cost of -50 gives -20, so the lack box
        // reports 20.
        int iDiamond = master.iDiamond + iValue;
        if (iDiamond < 0)
        {
            MessageBox.ShosLackDiamond(-iDiamond);
            return;
        }
        string strText = "生产加速\0该次生产加速需消耗钻石: ";
        strText =  strText + "[ff0000]" + (-iValue);

        //钻石充足，弹出提示框
        MessageBox.Show(MessageBox.MB.YN, strText, CityMain.Instance.gameObject,
             "SendProductSpeedEx", m_buildingData.iBuildingID);
    }

    /// <summary>
    /// Overridden empty, so the panel opens with no sound.
    /// </summary>
    protected override void OnOpenSound() { }

    //刷新数据，判断是否还生产中
    public override void UpdateDisplay(object obj)
    {
        // Any state other than eProducting closes the panel.
        if (m_buildingData.mainState != BuildingMainState.eProducting)
        {
            OnButtonExit(null);
        }
    }
}
