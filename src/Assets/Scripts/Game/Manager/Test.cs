/*
 * Offers a hidden debug switch for retargeting the platform server, plus a frame-time readout.
 * Test acts only when the DebugConfig file's content equals PASS_WORD. Then F1, or lifting the
 * first of two touches, opens an address field, and a second trigger parses the field and
 * reconnects PlatformServer. TestTime writes real time, game time and frame delta to a label and
 * to the log every frame.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	private const string DEBUG_FILE_NAME = "DebugConfig";
	private const string PASS_WORD = "DEBUG_PASSWORD_PLACEHOLDER";

	public UIInput m_inputIP = null;
	
	private static bool m_bDebug = false;
	private static bool m_bRead =false;
	void Start()
	{
		m_inputIP.text =VersionDefine.m_platformServerIP+ ":"+VersionDefine.m_dwPlatServerPort;
		m_inputIP.gameObject.SetActive(false);

	}
	void Update()
	{

		if(IsDebug())
		{
			if(Input.GetKeyDown(KeyCode.F1) ||  (Input.touchCount ==2 && Input.GetTouch(0).phase == TouchPhase.Ended)){
				if(!m_inputIP.gameObject.activeSelf)
				{
					m_inputIP.gameObject.SetActive(true);
					m_inputIP.selected = true;
				}
				else
				{
					string strIP = string.Empty;
					int iPort =0;
					if( ParseIPandPort(m_inputIP.text,ref strIP,ref iPort))
					{
						VersionDefine.m_platformServerIP = strIP;
						VersionDefine.m_strTestPlatformIP = strIP;
						// A port of 0 from the parser keeps the current port, while the host
						// always replaces both VersionDefine fields.
						if(iPort != 0)
						{
							VersionDefine.m_dwPlatServerPort =(uint) iPort;
						}
						PlatformServer.Close();
						PlatformServer.ConnectPlatform(null);
					}
					m_inputIP.gameObject.SetActive(false);
				}

			}

		}
	}
	/// <summary>
	/// Strips trailing '|' characters and surrounding whitespace, then splits on ':' and drops
	/// empty pieces. 'host:8080|' gives host and 8080, and 'host' gives port 0; a non-numeric port
	/// makes int.Parse throw.
	/// </summary>
	public static bool ParseIPandPort(string strInput,ref string strIP ,ref int iPort)
	{
		if(strInput == null || strInput ==string.Empty)
		{
			return false;
		}
		strInput = strInput.TrimEnd(new char[]{'|'});
		string[] strs = strInput.Trim().Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		strIP = strs[0];
		if(strs.Length >1)
		{
			iPort = int.Parse(strs[1]);
		}else
		{
			iPort =0;
		}
		return true;
	}

	public static bool IsDebug()
	{
		if(!m_bRead)
		{
			// m_bRead is set before the read, so the file is read at most once and a false result
			// is cached too.
			m_bRead = true;
			string strPass = ToolFile.ReadFileData(string.Empty, DEBUG_FILE_NAME);
			if(PASS_WORD ==strPass){
				m_bDebug = true;
			}
		}
		return m_bDebug;
	}

}

public class TestTime : MonoBehaviour
{
	public UILabel m_lbTime = null;
	// Use this for initialization;
	void Start()
	{
	}
	void Update()
	{
		string strTest = "realtimeSinceStartup :"+Time.realtimeSinceStartup + "\n" 
			+"time" + Time.time  + "\n" 
				+ "deltaTime" + Time.deltaTime ;

		m_lbTime.text = strTest;
		Debug.Log(strTest);
	}
}
