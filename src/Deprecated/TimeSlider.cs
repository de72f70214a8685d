/*
 * Loads the TimeSlider prefab under a parent and hands it the current and total times. When Ready
 * is called with them, the current time is shown through m_time.
 */
using UnityEngine;

public class TimeSlider : MonoBehaviour 
{
	public UISlider m_slider;
	public CityTime m_time;

	private int m_iCurTime;
	private int m_iTotalTime;

	// Use this for initialization
	void Start () 
	{
	
	}

	public static void Create(GameObject parent, int iCurTime, int iTotalTime, AssetBundleLoader.DelegateAdded onFinish)
	{
		Param param = new Param();
		param.iCurTime = iCurTime;
		param.iTotalTime = iTotalTime;

		// The loader carries param to the new object, and Ready unboxes it back into a Param.
		AssetBundleLoader.AddChild( parent, "DynamicPrefabs/Common/TimeSlider", (object)param, onFinish );
	}

	void Ready( object param )
	{
		Param p = (Param)param;
		SetValue( p.iCurTime, p.iTotalTime );
	}

	public void SetValue( int iCurTime, int iTotalTime )
	{
		// A zero total is only logged and does not stop the update.
		if ( iTotalTime == 0 )
		{
			Debug.Log("iTotalTime = 0");
		}

		m_time.SetTime(iCurTime, false);
	}

	struct Param
	{
		public int iCurTime;
		public int iTotalTime;
	}
}
