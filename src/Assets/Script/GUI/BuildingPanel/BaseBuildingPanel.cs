/*
 * Base panel for buildings that loads a prefab under the object found by strRoot, fills an icon
 * and description from BuildingManager data, and for the eMove type slides in from and out to the
 * bottom edge. Each static Create method renames the loaded object and sends it "InitBaseInfo"
 * with a building ID or a SpeedStructParam, so the prefab's script must accept that argument.
 * InitBaseInfo sets the show and hide Y targets and starts the slide in. OnButtonExit starts the
 * slide out, and TweenPositinEnd destroys the panel after it. Subclasses add their own setup
 * through ExtraDataInit, which runs last.
 */
using UnityEngine;

/// <summary>
/// 建筑通用面板
/// </summary>
public class BaseBuildingPanel : MasterWnd
{
    /// <summary>
    /// Folder prefix; each Create method appends a prefab name to it.
    /// </summary>
    public static readonly string m_strPanelPath = "DynamicPrefabs/BuildingPanel/";

    public BuildingItem m_buildingItem;                 //建筑模板
    public UILabel m_labelDes;                          //建筑描述
    public E_PanelType m_panelType;                     //面板独立/合并

    protected BuildingDataInfo m_Bulding;               //建筑属性
    //移动用坐标值
    protected int m_iWinHeight = 160;                   //窗口高度
    /// <summary>
    /// Shown Y is half a window above AutoScale.iBottom, hidden Y half a window below; with iBottom
    /// -320 and height 160 that gives -240 and -400.
    /// </summary>
    protected int m_iShowY;
    protected int m_iDisappearY;
    /// <summary>
    /// Flipped each time a tween starts, so it holds the target of the tween after the current one.
    /// </summary>
    protected int m_iNext;                              //下个移动目标点

    public override void UpdateDisplay(object obj)
    {

    }

    public override void ShowItemTip(object obj)
    {
        base.ShowItemTip(obj);
    }

    //===========================================================================
    //====================建筑面板初始化函数
    //功能：建筑生产信息加速
    public static void CreateProductPanel(SpeedStructParam param)
    {
        // SendMessage by default requires a receiver, so Unity logs an error if the prefab has no
        // InitBaseInfo method.
        AssetBundleLoader.AddChild(
            GameObject.Find(strRoot),
            m_strPanelPath + "ProductSpeed",
            null,
            (GameObject go) =>
            {
                go.name = "ProductSpeed";
                go.SendMessage("InitBaseInfo", param);
            });
    }

    //功能：建筑信息面板
    public static void CreateBuilding(int iBuildingID)
    {
        AssetBundleLoader.AddChild(
            GameObject.Find(strRoot),
            m_strPanelPath + "CreateBuildingPanel",
            null,
            (GameObject go) =>
            {
                go.name = "CreateBuildingPanel";
                go.SendMessage("InitBaseInfo", iBuildingID);
            });
    }
    /// <summary>
    /// Hook run at the end of InitBaseInfo, after the data, labels and position are set.
    /// </summary>
    protected virtual void ExtraDataInit() { }

    //功能：建筑升级信息
    public static void CreateUpgradePanel(SpeedStructParam param)
    {
        AssetBundleLoader.AddChild(
            GameObject.Find(strRoot),
            m_strPanelPath + "UpgradeSpeedPanel",
            null,
            (GameObject go) =>
            {
                go.name = "UpgradeSpeedPanel";
                go.SendMessage("InitBaseInfo", param);
            });
    }

    /// <summary>
    /// Reached through SendMessage from the Create methods; later steps read fields of m_Bulding.
    /// </summary>
    protected virtual void InitBaseInfo(int iBuildingID)
    {//遍历建筑物信息
        m_Bulding = BuildingManager.GetBuildingData(iBuildingID);
        //建筑ICON
        if (m_buildingItem)
        {
            m_buildingItem.SetBuildingItem(m_Bulding.iBuildingID, m_Bulding.iBuildingType, m_Bulding.iBuildingGrade);
        }
        //建筑描述
        if (m_labelDes != null)
        {
            m_labelDes.text = m_Bulding.strBuildingDes;
        }

        //移动窗口进入
        if (m_panelType == E_PanelType.eMove)
        {
            // The panel starts on the bottom edge, so the first tween moves it up to m_iShowY.
            gameObject.transform.localPosition = new Vector3(0, AutoScale.iBottom, -100);
            m_iDisappearY = AutoScale.iBottom - m_iWinHeight / 2;
            m_iShowY = AutoScale.iBottom + m_iWinHeight / 2;
            m_iNext = m_iShowY;
            PanelTweenPosition();
        }

        ExtraDataInit();
    }

    /// <summary>
    /// eMove panels are destroyed only when the slide-out tween finishes; eStatic panels are
    /// destroyed at once; other types do nothing here.
    /// </summary>
    public override void OnButtonExit(GameObject go)
    {
        OnCloseSound();
        if (m_panelType == E_PanelType.eMove)
            PanelTweenPosition();
        else if (m_panelType == E_PanelType.eStatic)
        {
            MonoBehaviour.Destroy(gameObject);
            if (Wnd == this)
                Wnd = null;
        }
    }
    //========================================================移动窗口动画
    protected void PanelTweenPosition()
    {
        // TweenPositinEnd destroys the tween after each run, so a fresh component is normally
        // added.
        TweenPosition _tweenPosition = GetComponent<TweenPosition>();
        if (_tweenPosition == null)
            _tweenPosition = gameObject.AddComponent<TweenPosition>();

        _tweenPosition.from = _tweenPosition.transform.localPosition;
        _tweenPosition.duration = 0.2f;
        _tweenPosition.to = new Vector3(_tweenPosition.transform.localPosition.x, m_iNext, 0);

        _tweenPosition.eventReceiver = gameObject;
        // The string must match the spelling of TweenPositinEnd.
        _tweenPosition.callWhenFinished = "TweenPositinEnd";

        m_iNext = m_iNext == m_iShowY ? m_iDisappearY : m_iShowY;
    }

    /// <summary>
    /// Because m_iNext flipped when the tween started, a value equal to m_iShowY means the tween
    /// that just ended went to the hidden position.
    /// </summary>
    void TweenPositinEnd(TweenPosition tween)
    {
        Destroy(tween);
        if (m_iNext == m_iShowY)
        {
            MonoBehaviour.Destroy(gameObject);
            if (Wnd == this)
                Wnd = null;
        }
    }
}
