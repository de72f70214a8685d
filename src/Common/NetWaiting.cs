/*
 * Shows one "waiting for server" panel at a time, kept in the static m_NetWaiting. Show loads the
 * prefab, replaces any current panel, and records the sent command and its expected reply groups
 * from CmdGameMsg.CmdMap. Hide(m, s) collects reply keys and removes the panel once every key of
 * any one group has arrived. Update spins the icon and, after 30 seconds with no ResetCounter,
 * closes the socket and offers login, reconnect or a toast.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetWaiting : MonoBehaviour
{
	public UISprite spAniIcon;
	public UILabel label;
	float m_fSendTime;
	NetKey m_Cmd;
	List<object> liRecv = new List<object>();
	public static bool bCompleted = false;
	List<List<object>> liWait;

	/// <summary>
	/// Seconds allowed since m_fSendTime, which Show sets and ResetCounter refreshes.
	/// </summary>
	private const float MAX_WEITING_TIME = 30.0f;


	static NetWaiting m_NetWaiting=null;

	void Start ()
	{

	}

	void Update ()
	{
		if(spAniIcon){
			spAniIcon.cachedTransform.Rotate (new Vector3 (0, 0, -14));
		}

		if( Time.time - m_fSendTime > MAX_WEITING_TIME )
		{
			// Timing out during login before it has succeeded sends the player back to the account
			// login panel instead of the reconnect dialog.
			if( Loading.NextLevelName == "Login" && !EnterGame.LoginSuc )
			{
				if( HandleGameNetMessage.Socket != null ) HandleGameNetMessage.Socket.Close();
				AccountLoginPanel.Create();
				Toast.Show("服务器无响应！", null, "DynamicPrefabs/UIToast/Toast");
			}
			else if( HandleGameNetMessage.HInstance != null )
			{
				GameObject go = HandleGameNetMessage.HInstance.gameObject;
				HandleGameNetMessage.Socket.Close();
				MessageBox.Show( MessageBox.MB.CONFIRM, "网络连接失败"+"\0"+"\0"+"重连"+"\0"+"退出",
					go, "Reconnect", null, go, "OnLogout", null);
			}
			else 
			{
				Toast.Show("服务器无响应！", null, "DynamicPrefabs/UIToast/Toast");
			}
			// Removing the panel also clears m_NetWaiting through OnDestroy, so the timeout
			// handling runs only once.
			Destroy(this.gameObject);
		}
	}

	void OnDestroy()
	{
		// Destroy is deferred, so an old panel replaced by Show runs OnDestroy after m_NetWaiting
		// already points at the new one; this check keeps that new one from being cleared.
		if (m_NetWaiting == this)
						m_NetWaiting = null;
	}
	#region Public Method
	public static void ResetCounter ()
	{
		if (m_NetWaiting) {
			m_NetWaiting.m_fSendTime = Time.time;
		}
	}

	/// <summary>
	/// Show the panel with m and s.
	/// </summary>
	/// <param name='m'>
	/// CMD_GAME.
	/// </param>
	/// <param name='s'>
	/// CMD_GAME.
	/// </param>
	public static void Show (uint m, uint s, string str="")
	{
		// All setup runs in the load callback, so m_NetWaiting and the timer are set only once the
		// loader invokes it.
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/Common/NetWaiting",(GameObject go )=>{

			if(m_NetWaiting) 
			{
				Destroy(m_NetWaiting.gameObject);
			}
			
			m_NetWaiting = NGUITools.AddChild(GameObject.Find("PanelUI 3 Toast"), go).GetComponent<NetWaiting>();
			m_NetWaiting.m_Cmd = new NetKey (m, s);
			m_NetWaiting.label.text = str;
			m_NetWaiting.m_fSendTime = Time.time;
			// 添加联网验证
			CmdGameMsg.CmdMap.TryGetValue(m_NetWaiting.m_Cmd,out m_NetWaiting.liWait);
			
		});

	}

	/// <summary>
	/// Hide the panel of WaitingPanel.
	/// </summary>
	/// <param name='m'>
	/// CMD_GAME.
	/// </param>
	/// <param name='s'>
	/// CMD_GAME.
	/// </param>
	public static void Hide (uint m,uint s)
	{
		if (m_NetWaiting)
		{
			m_NetWaiting.liRecv.Add(new NetKey((uint)m,(uint)s));
			bCompleted = false;
			
			if(m_NetWaiting.liWait != null){				
				foreach(List<object> li in m_NetWaiting.liWait){
					int llen = 0;
					
					// Counts how many received keys belong to this group. Example: with liWait
					// {[A,B],[C]}, Hide(A) leaves group one at 1 of 2 and the panel stays; a later
					// Hide(B) reaches 2 of 2 and the panel closes.
					foreach(NetKey key in m_NetWaiting.liRecv){
						if(li.Contains(key)) llen++;
					}
					
					if(llen == li.Count){
						bCompleted = true;
						break;
					}
					
				}
			}else{
				bCompleted = true;
			}			
			
			if(bCompleted){
			    Debug.Log("[NW] HideWaitingPanel <"+(CMD_GAME)m+","+(CMD_GAME)s+">");
			    Destroy(m_NetWaiting.gameObject);
			}
		}
	}

	/// <summary>
	/// Hide the panel of WaitingPanel.
	/// </summary>
	public static void Hide ()
	{
		if (m_NetWaiting) {
			Debug.Log ("[NW] Hide Panel");
			Destroy (m_NetWaiting.gameObject);
		}
	}

	/// <summary>
	/// Check whether the panel of WaitingPanel is in progress.
	/// </summary>
	/// <returns>
	/// True if in progress.
	/// </returns>
	public static bool InProgress ()
	{
		return (m_NetWaiting != null);
	}

	#endregion
}
