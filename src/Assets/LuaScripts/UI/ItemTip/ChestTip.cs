/*
 * Chest contents popup. Create loads the prefab with a Param, and Ready unpacks it to fill the
 * slots, store the use-button target and add the exit collider. Init creates an item slot for each
 * TeamItem and a resource slot for each non-empty ResAmount, then lays them out in a grid. It also
 * stretches the background and lowers the use button by 90 for each full row of five. OnUse sends
 * the stored message to the receiver and then closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/** 宝箱物品显示
 */
public class ChestTip : MonoBehaviour
{
	public GameObject m_btUse = null;
	public GameObject m_btExit = null;

	public GameObject m_slotList = null;

	public UILabel m_lbTitle = null;
	public UILabel m_lbBtName = null;

	public Transform m_spBg = null;

    public void Init(List<TeamItem> itemList, ResAmount[] resList)
	{
		List<Transform> sortList = new List<Transform>();
		foreach (TeamItem tm in itemList)
		{
			ItemSlot.Create(m_slotList, 0, tm.iID, tm.iNum,
			    (MSlot s)=>{ sortList.Add(s.cachedTransform); });
		}
		if (resList != null)
		foreach (ResAmount tm in resList)
		{
			// Resources with a zero ID or a zero count get no slot.
			if (tm.iID == 0 || tm.iCount == 0) continue;
			ResSlot.Create(m_slotList, tm.iID, tm.iCount, 
			    (MSlot s)=>{ sortList.Add(s.cachedTransform); });
		}
		int iWidth = 90;
		int iHeight = 90;
		SortChildren.Sort(sortList, iWidth, iHeight, 3, 5, SortChildren.Side.Top);

        GlobalMethod.RegistObjectMessage(m_btUse, gameObject, "OnUse", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btExit, gameObject, "OnExit", UIButtonMessage.Trigger.OnClick);

		// The row count uses integer division: 11 slots give 11 / 5 = 2, so the background grows
		// and the use button drops by 180.
		int iCountY = sortList.Count/5;

		m_spBg.localScale += new Vector3(0, iWidth * iCountY, 0);
		m_btUse.transform.localPosition -= new Vector3(0, iWidth * iCountY, 0);
	}
	
    public static void Create(GameObject parent, List<TeamItem> itemList, ResAmount[] resList,
        GameObject recvObj = null, string strFun = "", object param = null, AssetBundleLoader.DelegateAdded onFinish =null)
    {
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIToolTip/ChestTip", new Param()
		{
			itemList = itemList,
			recvObj = recvObj,
			resList = resList,
			strFun = strFun,
			param = param,
		}, onFinish);
    }
    private void Ready(object param)
    {
        Param _p = (Param)param;
        Init(_p.itemList, _p.resList);
        SetBtUse(_p.recvObj, _p.strFun, _p.param);

        MasterWnd.InitCollider(gameObject, "OnExit");
    }
	struct Param
	{
		public List<TeamItem> itemList;
		public ResAmount[] resList;
		public GameObject recvObj;
		public string strFun;
		public object param;
	}

    GameObject m_recvObj = null;
    string m_strFun = null;
    object m_param;
    public void SetTitle(string strTitle, string strBt)
    {
        m_lbTitle.text = strTitle;
        m_lbBtName.text = strBt;
    }
    public void SetBtUse(GameObject recvObj, string strFun, object param)
    {
        m_recvObj = recvObj; m_strFun = strFun; m_param = param;
    }

    void OnUse()
    {
        // The message is sent only when a receiver is set and the method name is not empty; the
        // popup closes either way.
        if (m_recvObj != null && m_strFun != string.Empty)
            m_recvObj.SendMessage(m_strFun, m_param);
        OnExit();
    }

    void OnExit()
    {
        Destroy(gameObject);
    }

}
