/*
 * Works out, once per scene start, the UI root height and a size factor for screens narrower than
 * 800:480, and exposes them through static properties. The work happens on the first Update after
 * Start, so the static values keep their defaults until then.
 */
using UnityEngine;

public class AutoScale : MonoBehaviour 
{
	public const float FixWidth = 800.0f;//default width
	public const float FixHeight = 480.0f;

	private static float m_fReduseSize;
	private static int m_iManualHeight = 0;
	public static bool m_bInit;

	void Start () 
	{
		// This flag is reset here and in OnDestroy, so each new instance recomputes on its first
		// Update.
		m_bInit = false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(!m_bInit)
		{
			m_bInit = true;
			// The screen is narrower than 5:3, so the 800 width is kept and the height is derived
			// from it. For 1024x768, manualHeight = 800*768/1024 = 600 and the factor = 800/2048,
			// about 0.39.
			if (((float)Screen.width / Screen.height) < (FixWidth/FixHeight)) 
			{                
				m_iManualHeight = (int)(FixWidth * ((float)(Screen.height) / Screen.width));
				transform.GetComponent<UIRoot>().manualHeight = m_iManualHeight;
				m_fReduseSize = FixWidth / (Screen.width * 2.0f);
			}
			else
			{
				m_iManualHeight = transform.GetComponent<UIRoot>().manualHeight;
				
				m_fReduseSize = 0.5f;
			}
			
			Debug.Log(string.Format("SCREEN: {0}x{1}", Screen.width, Screen.height));
		}
	}

	void Awake()
	{
	}
	
	void OnDestroy() 
	{
		m_bInit = false;
	}

	public static int iManualHeight
	{
		get
		{
			return m_iManualHeight;
		}
	}

	public static int iManualWidth
	{
		get
		{
			// This uses integer math: for 1024x768 with height 600 it gives 800.
			return Screen.width * (m_iManualHeight) / Screen.height;
		}
	}

	public static int iBottom
	{
		get
		{
			return -m_iManualHeight / 2;
		}
	}

	public static float fReduseSize
	{
		get
		{
			return m_fReduseSize;
		}
	}

	public static bool bInit
	{ 
		get 
		{ 
			return m_bInit; 
		} 
	}
}
