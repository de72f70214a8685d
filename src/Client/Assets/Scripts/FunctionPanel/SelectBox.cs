/*
 * Shows a two-choice popup. Each static Create method packs its arguments into one Params object
 * and hands it to PopupWnd.Create with a prefab path. Init then unpacks that object through
 * InitBox into labels, receivers, method names and arguments. Start wires the A, B and exit
 * buttons to ClickButtonA, ClickButtonB and OnClose. A choice sends the stored method name and
 * argument to its receiver with SendMessage, then closes the box.
 */
using UnityEngine;

public class SelectBox : PopupWnd
{
	public GameObject m_btExit;
	public UILabel m_head;
	public UILabel m_selectA;
	public UILabel m_selectB;
	public UILabel m_desc;
	public GameObject m_btA;
	public GameObject m_btB;
	private string m_selectAFunName;
	private string m_selectBFunName;
	private GameObject m_reciveObjA;
	private GameObject m_reciveObjB;
	private object m_paramA;
	private object m_paramB;
	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btA, this.gameObject, "ClickButtonA", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btB, this.gameObject, "ClickButtonB", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btExit, this.gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
	}
	protected override void Init (object param)
	{
		// param must be a Params built by one of the Create methods; any other type makes p null
		// and the next line throws.
		Params p = param as Params;
		InitBox (p.head, p.desc, p.strA, p.strB, p.goA, p.funcA, p.goB, p.funcB, p.paramA, p.paramB);
		MasterWnd.InitCollider (this.gameObject, "OnClose", true);
        name = "SelectBox";
	}
	public static void CreateBox (string strHead, string strDesc, string strA ="确定", GameObject recvieObjA = null, string funA = null, object paramA = null, string strB = "取消", GameObject recvieObjB = null, string funB = null, object paramB = null)
	{
		Params p = new Params (strHead, strDesc, strA, recvieObjA, funA, paramA, strB, recvieObjB, funB, paramB);
		PopupWnd.Create ("DynamicPrefabs/WindowPrefab/SelectBox", p, false);
	}
	/// <summary>
	/// The gold and diamond prices become the two button labels, the description is empty, and both
	/// arguments are null, so receivers are messaged with a null argument.
	/// </summary>
	public static void CreateBuyRegion (int iGold, int iDiamond, GameObject rcvObjA, string strFunA, GameObject rcvObjB, string strFunB)
	{
		Params p = new Params ("解锁此区域", string.Empty, iGold.ToString (), rcvObjA, strFunA, null, iDiamond.ToString (), rcvObjB, strFunB,null);
		PopupWnd.Create ("DynamicPrefabs/BuildingPanel/BuyRegion", p, false);
	}
    public static void CreateEventQ(string strHead, string strDesc, string strA, string strB, GameObject objA, string strFunA, GameObject objB, string strFunB)
    {
        Params p = new Params(strHead, strDesc, strA, objA, strFunA, null, strB, objB, strFunB,null);
        PopupWnd.Create("DynamicPrefabs/EventPanel/EventSelectPanel", p, false);
    }
	public static void CreateSpotFocus (string strHead, string strDesc, string strA, string strB, GameObject objA, string strFunA, GameObject objB, string strFunB,object paramA,object paramB)
	{
		Params p = new Params (strHead, strDesc, strA, objA, strFunA, paramA, strB, objB, strFunB, paramB);
		PopupWnd.Create ("DynamicPrefabs/ResourceGrab/SpotFocusPanel", p, false);
	}
	void ClickButtonA()
	{
		Debug.Log (m_reciveObjA + ":" + m_selectAFunName);
		// The message is sent only when both a receiver and a method name were given; the box
		// closes either way. SendMessage with its default options logs an error if the receiver
		// has no method of that name.
		if (m_reciveObjA != null && m_selectAFunName != null) {
			m_reciveObjA.SendMessage (m_selectAFunName,m_paramA);
		}
		OnClose();
	}
	void ClickButtonB()
	{
		if (m_reciveObjB != null && m_selectBFunName != null) {
			m_reciveObjB.SendMessage (m_selectBFunName,m_paramB);
		}
		OnClose ();
	}
	
	/// <summary>
	/// m_desc is checked for null so a prefab may leave it unassigned; the head and both choice
	/// labels must be assigned or this throws.
	/// </summary>
	private void InitBox(string strHead, string strDesc, string strA, string strB, GameObject objA, string strFunA, GameObject objB, string strFunB,object paramA=null,object paramB=null )
	{
		Debug.Log (objA);
		m_head.text = strHead;
		if (m_desc != null)
			m_desc.text = strDesc;
		m_selectA.text = strA;
		m_selectB.text = strB;
		m_selectAFunName = strFunA;
		m_selectBFunName = strFunB;
		m_reciveObjA = objA;
		Debug.Log (m_reciveObjA);
		m_reciveObjB = objB;
		m_paramA = paramA;
		m_paramB = paramB;
	}
	/// <summary>
	/// Bundles all box arguments into one object, because PopupWnd.Create passes a single parameter
	/// through to Init.
	/// </summary>
	class Params
	{
		public string head;
		public string desc;
		public string strA;
		public string funcA;
		public GameObject goA;
		public object paramA;
		public string strB;
		public string funcB;
		public GameObject goB;
		public object paramB;
		public Params (string strHead, string strDesc, string strA ="确定", GameObject recvieObjA = null, string funA = null, object paramA = null, string strB = "取消", GameObject recvieObjB = null, string funB = null,object paramB=null)
		{
			this.head = strHead;
			this.desc = strDesc;
			this.strA = strA;
			this.funcA = funA;
			this.goA = recvieObjA;
			this.paramA = paramA;
			this.strB = strB;
			this.funcB = funB;
			this.goB = recvieObjB;
			this.paramB = paramB;
		}
	}
}
