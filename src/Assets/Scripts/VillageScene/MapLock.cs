/*
 * Lets the player unlock locked map regions in the village scene. Each LockItem registers itself
 * in the static MapLock.m_LockInfo table when it starts. A click checks that a neighbouring region
 * is open and that the player's grade is high enough, then offers a gold or diamond price. The
 * chosen payment goes to the server through MapLock.SendRegionUnlock. MapLock handles the server's
 * replies: it updates the player's currency, destroys the lock object and records the region ID in
 * m_unLockInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockItem : MonoBehaviour
{
	public int m_iLockID;
	int m_iReType;

	void Start ()
	{
		InitMapLock (m_iLockID);
	}

	/// <summary>
	/// An ID of 0 means there is nothing to lock, so the object removes itself. Any other ID is
	/// registered so MapLock can find this lock by region ID. A duplicate ID is passed to XMap.Add
	/// unchanged.
	/// </summary>
	void InitMapLock (int iLockID)
	{
		if (0 == iLockID) {
			Destroy (gameObject);
		} else {
			MapLock.m_LockInfo.Add (iLockID, this);
		}
	}

	void OnClick ()
	{
		if (bCanUnlock) {
			G_RegionResource resInfo = new G_RegionResource ();
			ScriptInfo.GetRegionResource (m_iLockID, ref resInfo);	
			if (TownMain.GetMasterInfo ().iGrade < resInfo.iMaterL) {
				MessageBox.Show (MessageBox.MB.OK, "领主等级达到" + resInfo.iMaterL + "级开启");
			} else {
				// The table stores prices negated, so a stored iNum1 of -500 shows a gold price of
				// 500. The two method names are callbacks that SelectBox invokes on this object.
				SelectBox.CreateBuyRegion (-resInfo.iNum1, -resInfo.iNum2, gameObject, "ClickGoldOpen", gameObject, "ClickDiamondOpen");
			}
		} else {	
			MessageBox.Show (MessageBox.MB.OK, "请先解锁邻接区域");
		}
	}

	public void DestroyLock ()
	{
		// Unity destroys the object at the end of the frame, so removing the map entry here takes
		// effect at once.
		Destroy (gameObject);
		MapLock.m_LockInfo.Remove (m_iLockID);
	}

	public int iReType {
		get{ return m_iReType;}
	}

	/// <summary>
	/// Unlocking is allowed when at least one linked region ID is nonzero and has no lock
	/// registered, meaning that neighbour is already open. If every link is still locked or zero,
	/// or the list is empty, the loop runs to iNum and the getter returns false.
	/// </summary>
	public bool bCanUnlock {
		get{
			G_RegionList list = new G_RegionList ();
			ScriptInfo.GetRegionLink (m_iLockID, ref list);
			int i = 0;
			for (i=0; i<list.iNum; i++) {
				if (!MapLock.m_LockInfo.ContainsKey (list.iRegionList [i]) && 0 != list.iRegionList [i]) {
					break;
				}
			} 
			if (i == list.iNum)
				return	false;


			return true;	
		}
	}

	#region 解锁
	void ClickGoldOpen ()
	{
		G_RegionResource resInfo = new G_RegionResource ();
		ScriptInfo.GetRegionResource (m_iLockID, ref resInfo);	

		LackRes[] lack = new LackRes[1];

		lack [0].iType = 0;
		lack [0].iID = 1;
		lack [0].iCount = -resInfo.iNum1;

		// The price is passed as a one-entry shortfall list. The request is sent only if
		// CalcLackResource returns true.
		if (MasterData.CalcLackResource (ref lack, true)) {
			MapLock.SendRegionUnlock (m_iLockID, resInfo.iItemID1);
		}
	}

	void ClickDiamondOpen ()
	{
		G_RegionResource resInfo = new G_RegionResource ();
		ScriptInfo.GetRegionResource (m_iLockID, ref resInfo);	
		
		LackRes[] lack = new LackRes[1];
		
		lack [0].iType = 0;
		lack [0].iID = 2;
		lack [0].iCount = -resInfo.iNum2;
		
		if (MasterData.CalcLackResource (ref lack, true)) {
			MapLock.SendRegionUnlock (m_iLockID, resInfo.iItemID2);
		}	
	}

	#endregion
}


public class MapLock : GameMsgHandler
{
	public AudioClip m_audioUnlockSuc;
	/// <summary>
	/// Region ID to LockItem, filled by each LockItem's Start. Awake clears it so entries from a
	/// previous scene load are dropped.
	/// </summary>
	public static XMap<int,object> m_LockInfo = new XMap<int, object>();
	/// <summary>
	/// IDs of regions already unlocked. It is static, so it survives scene reloads and is replayed
	/// in Update.
	/// </summary>
	public static List<int> m_unLockInfo = new List<int>();

	bool m_bNeedUpdate;

	void Start ()
	{
		RegisterNetMsg ();
		m_bNeedUpdate = true;
	}

	void Awake ()
	{
		m_LockInfo.Clear ();
	}
	
	void Update ()
	{
		// Runs once, on the first frame after Start. By then the LockItems have registered, so
		// locks for regions unlocked earlier can be destroyed.
		if (m_bNeedUpdate) {
			m_bNeedUpdate = false;


			
			foreach (int lockID in m_unLockInfo) {
				if (m_LockInfo.ContainsKey (lockID)) {
					((LockItem)m_LockInfo [lockID]).DestroyLock ();
				}
			}
		}
	}

	#region 网络协议
	void RegisterNetMsg ()
	{
		RegisterNetEvent (CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_REGION_INFO);
		RegisterNetEvent (CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK_FAIL);//区域解锁失败
		RegisterNetEvent (CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK_SUC);//区域解锁成功
	}
	
	public override void HandleNetMsg (CMD_Net_Mes netData)
	{
		Debug.Log ("Recive:" + (CMD_GAME)netData.dwSubID);
		
		switch ((CMD_GAME)netData.dwMainID) {
		case CMD_GAME.MAIN_G_REGION_EVENT_CITY:
			switch ((CMD_GAME)netData.dwSubID) {
			case CMD_GAME.SUB_G_REGION_UNLOCK_FAIL:
				{
					CMD_G_RegionUnlockFail UnlockFail = Converter.Bytes2Struct<CMD_G_RegionUnlockFail> (netData.byteData);
					string temp = "区域解锁失败\n" + CityResourceInfo.m_strRegionUnlockFail [(int)UnlockFail.enFail];
					MessageBox.Show (MessageBox.MB.OK, temp);
				}
				break;
			case CMD_GAME.SUB_G_REGION_UNLOCK_SUC:
				{
					CMD_G_RegionUnlockSuc UnlockSuc = Converter.Bytes2Struct<CMD_G_RegionUnlockSuc> (netData.byteData);

					if (UnlockSuc.dwUserID != PlayerInfo.m_dwGameID) {
						Debug.LogError ("Serious Error !");
					} else {
						CMD_G_MasterData masterInfo = TownMain.GetMasterInfo ();
						G_RegionResource resInfo = new G_RegionResource ();
						ScriptInfo.GetRegionResource (UnlockSuc.iRegionID, ref resInfo);	
						
						// The reply's iReType matches one of the region's two item IDs. iReNum
						// becomes the new gold or diamond total.
						if (resInfo.iItemID1 == UnlockSuc.iReType) {
							masterInfo.iGold = UnlockSuc.iReNum;
						} else if (resInfo.iItemID2 == UnlockSuc.iReType) {
							masterInfo.iDiamond = UnlockSuc.iReNum;
						}
						
						TownMain.SetMasterInfo (masterInfo, false);

						((LockItem)m_LockInfo [UnlockSuc.iRegionID]).DestroyLock ();

						m_unLockInfo.Add (UnlockSuc.iRegionID);

						WorkerMain.InitCampMapID();
					}
				}
				// The sound is outside the user check, so it plays for every success message.
				if (null != m_audioUnlockSuc) {
					AudioMain.PlaySoundAudio (m_audioUnlockSuc,0.0f);
				}
				break;
			default:
				Debug.LogError ("Serious Error !");
				break;
			}
			break;
		case CMD_GAME.MAIN_G_ENTER_ENV:
			switch ((CMD_GAME)netData.dwSubID) {
			case CMD_GAME.SUB_G_REGION_INFO:
				{
					// The list is rebuilt from the server's int array. Only IDs that currently
					// have a lock are kept, and those locks are destroyed.
					m_unLockInfo.Clear ();
					int[] RegionInfo  = Converter.Bytes2Structs<int>(netData.byteData, 0);
					
					foreach (int lockID in RegionInfo) {
						if (m_LockInfo.ContainsKey (lockID)) {
							m_unLockInfo.Add (lockID);
							((LockItem)m_LockInfo [lockID]).DestroyLock ();
						}
					}
				}				
				break;
			default:
				Debug.LogError ("Serious Error !");
				break;
			}
			break;
		default :
			Debug.LogError ("Serious Error !");
			break;
		
		}
	}
	
	
	private void SendRegionUnlock (CMD_G_RegionUnlock regionUnlock)
	{
		regionUnlock.dwUserID = PlayerInfo.m_dwGameID;
		
		byte[] netData = Converter.Struct2Bytes<CMD_G_RegionUnlock> (regionUnlock);

		HandleGameNetMessage.SendNetData (netData, CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK);
		Debug.Log ("Send:" + CMD_GAME.SUB_G_REGION_UNLOCK);
	}
	
	
	public static void SendRegionUnlock (int iRegionID, int iUnlockType)
	{
		CMD_G_RegionUnlock regionUnlock = new CMD_G_RegionUnlock ();
		regionUnlock.dwUserID = PlayerInfo.m_dwGameID;
		regionUnlock.iRegionID = iRegionID;
		regionUnlock.iReType = iUnlockType;
		
		byte[] netData = Converter.Struct2Bytes<CMD_G_RegionUnlock> (regionUnlock);

		HandleGameNetMessage.SendNetData (netData, CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK);
		
		Debug.Log ("Send:" + CMD_GAME.SUB_G_REGION_UNLOCK);	
	}

	#endregion

}
