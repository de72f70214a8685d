/*
 * Lays out this object's children in pages and slides the object one page width at a time with a
 * spring. Update does the layout once each time m_bNeedUpdate is set: it sorts the children by
 * name, places them, and records the resting position in m_StartPosition. ToRight, ToLeft, Adjust
 * and ToChildPage change m_iCurPage and call Move, which measures from that recorded position.
 * SetUpdate asks for a fresh layout after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyGrid : MonoBehaviour {
	
	
	public int m_iWight=120;
	
	public int m_iHeight=120;
	
	public int m_iRow=1;
	
	public int m_iColumn=1;
	
	private int m_iTotalPage=0;
	
	private int m_iCurPage=0;
	
	private Vector3 m_StartPosition;
	
	private bool m_bNeedUpdate=true;
	
	// Use this for initialization
	void Start () 
	{
		m_bNeedUpdate=true;
	}
	
	static public int SortByName(Transform a,Transform b)
	{
       return string.Compare(a.name, b.name);
	}

	public void  Update()
	{
		if (m_bNeedUpdate)
		{
			m_bNeedUpdate = false;
			m_iTotalPage=0;
			Transform tr = transform;
			
			
			List<Transform> listTransform = new List<Transform>();
			//先计算出有多少child
			for (int i=0;i<tr.childCount;i++)
			{
				Transform child = tr.GetChild(i);
				listTransform.Add(child);
			}
			
			listTransform.Sort(SortByName);
			
			for (int i = 0, imax = listTransform.Count; i < imax; ++i)
			{
				Transform t = listTransform[i];
				
				
				// Every m_iRow*m_iColumn children begin a new page, so m_iTotalPage is child i's
				// 1-based page. m_iRow counts cells across. With m_iRow 3, m_iColumn 2 and 120
				// cells, child 7 is on page 2: x = 120 + 360 = 480 and y = -((7-6)/3)*120 = 0.
				if (i%(m_iRow*m_iColumn)==0)
				{
					m_iTotalPage++;
				}
				// Keeps each child's own z, so only x and y are laid out.
				float f=t.localPosition.z;
				t.localPosition =new  Vector3(((i%m_iRow)*m_iWight+m_iRow*m_iWight*(m_iTotalPage-1)), -((i-m_iRow*m_iColumn*(m_iTotalPage-1))/m_iRow)*m_iHeight, f);
			}
	
			m_iCurPage=0;
			m_StartPosition=transform.localPosition;
		}
	}
	

	/// <summary>
	/// To right means that grid's children first child will be at the left--gridContent can drag left;
	/// </summary>
	public void ToRight()
	{
		if(m_iCurPage<m_iTotalPage-1)
		{
			m_iCurPage++;
			Move();
		}
	}
	
	/// <summary>
	/// To left means that grid's children first child  will be at the right--gridContent can drag right;
	/// </summary>
	public void ToLeft()
	{
		if( m_iCurPage>0 &&
			m_iCurPage<=m_iTotalPage)
		{
			m_iCurPage--;
			Move();
		}
	}
	
	public void ToUp()
	{
	
	}
	
	public void ToDown()
	{

	}
	
	public void Adjust()
	{
		// Snaps to the nearest page. With a 360 page width and a 500 drag, page 1 has a 140
		// remainder, so it increments and then steps back to page 1. A 600 drag leaves 240, which
		// is over half, so it moves on to page 2.
		int distance = (int)(m_StartPosition.x-transform.localPosition.x);
		
		int pageSize = m_iRow*m_iWight;
		m_iCurPage = distance/pageSize;
		
		int pageRight = distance%pageSize;
		if(pageRight > pageSize/2)
		{
			ToRight();
		}
		else
		{
			m_iCurPage++;
			ToLeft();
		}
	}
	
	public void SetUpdate()
	{
		Invoke("SetNeedUpdate",0.2f);
	}
	
	void SetNeedUpdate()
	{
		m_bNeedUpdate = true;
	}
	
	public void ToChildPage(Transform transformParam)
	{
		if(transformParam.parent!=transform)
		{
			Debug.LogError(transformParam.parent);
			return;
		}

		// Reverses the layout: a child at x 480 with a 360 page width gives page 1, counted from
		// 0.
		int iPage=(int)transformParam.localPosition.x/(m_iWight*m_iRow);
		m_iCurPage = iPage;
		Move();
	}


	void Move()
	{
		// Each page moves the content left by one full page width, m_iRow*m_iWight.
		Vector3 tmpVector3=new Vector3(m_StartPosition.x-m_iRow*m_iWight*m_iCurPage, m_StartPosition.y, m_StartPosition.z);

		SpringPanel.Begin(this.gameObject, tmpVector3, 13f);
	}
	
	public int GetCurPage()
	{
		return m_iCurPage;
	}
}
