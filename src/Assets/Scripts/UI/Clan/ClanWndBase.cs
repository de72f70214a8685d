using UnityEngine;
 
/// <summary>
/// pnClip is the panel ClanViewScience fills with army slots.
/// </summary>
public class ClanWndBase : MasterWnd
{
    protected const int MONSTER_GRP_SCENE_ID = 1;
	 
	public UIPanel   pnClip;

	// Use this for initialization
	void Start ()		              
	{
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	}
}
