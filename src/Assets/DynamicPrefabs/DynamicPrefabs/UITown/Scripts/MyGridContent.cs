/*
 * Turns a press and release on this object into a page change on its MyGrid, taken from the parent
 * when none is assigned. A fast swipe either way pages; a slow release snaps through Adjust.
 */
using UnityEngine;

public class MyGridContent : MonoBehaviour
{
	public bool m_bDrag=false;
	
	public MyGrid m_grid;
	
	private Vector3 m_pressPosition=new Vector3();
	
	private float m_pressTime;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		if (m_grid == null)
		{
			m_grid=transform.parent.GetComponent<MyGrid>();
		}
	}


	void Update()
	{

		

	}
	
	void OnPress(bool pressed)
	{
	
		if (!m_bDrag)
		{
			return;
		}
			
		if (!pressed)
		{
			
			Vector3 pressPosition=Input.touches[0].position;
			Vector3 speed = GetSpeed(m_pressPosition, pressPosition, m_pressTime, Time.realtimeSinceStartup);
			// Speed is in screen pixels per second. A finger moving right faster than 10 gives
			// positive x and ToLeft; a finger moving left gives ToRight.
			if (speed.x>10)
			{
				m_grid.ToLeft();
			}
			else if (speed.x<-10)
			{
				m_grid.ToRight();
			}
			else
			{
				m_grid.Adjust();
			}		
			
		}
		else
		{
			m_pressTime=Time.realtimeSinceStartup;
			m_pressPosition=Input.touches[0].position;
		}
	}
	
	private Vector3 GetSpeed(Vector3 position1, Vector3 position2, float time1,float time2)
	{
		float time=time1-time2;
		// Spans under 0.0001 seconds give zero speed, so a press and release in the same instant
		// fall through to Adjust.
		if (time>0.0001||time<-0.0001)
			return (position1-position2)/(time1-time2);
		else
			return Vector3.zero;
		
	}
}
