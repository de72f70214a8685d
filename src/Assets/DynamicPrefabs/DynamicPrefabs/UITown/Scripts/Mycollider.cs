/*
 * On each left mouse press, maps the pointer through m_targetCamera into the parent's local space
 * and samples the sprite's texture there. It then logs whether that pixel is fully transparent.
 */
using UnityEngine;

public class MyCollider : MonoBehaviour {
	public UISprite m_sprite;
	
	public Camera m_targetCamera;
	
	private int m_iLeftTop;
	
	private int m_iRightTop;
	
	private int m_iLeftBottom;
	
	private int m_iRightBottom;
	
	private Texture2D m_texture2D;
	// Use this for initialization
	void Start () {
		
		m_texture2D=(Texture2D)m_sprite.mainTexture;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			//鼠标在屏幕中的坐标
			Vector3 mousePoint=Input.mousePosition;
			
			Debug.Log(mousePoint);
			
				//该点在世界坐标中的位置
				Vector3 worldPoint= m_targetCamera.ScreenToWorldPoint(mousePoint);	
			
				Debug.Log(worldPoint);
				//该点在当前物体坐标空间中的位置
				Vector3 mypoint=gameObject.transform.parent.InverseTransformPoint(worldPoint); 
			
				Debug.Log(mypoint);
			
				// The local x and y are truncated and used directly as pixel coordinates of
				// m_texture2D.
				Color tmpColor=m_texture2D.GetPixel((int)(mypoint.x),(int)(mypoint.y));
				if(tmpColor.a==0)
				{
					Debug.Log("chlick!");
				}
				else
				{
					Debug.Log(tmpColor.a);	
				}
		}
		
	}
}
