/*
 * Switches leaderboard tabs, tracking the highlighted button in a static shared by all tab
 * buttons.
 */
using UnityEngine;

public class LBTabButton : MonoBehaviour
{
	public WndLeaderboard.EActiveLeaderboard m_Tab;

	public WndLeaderboard m_Window;

	private static LBTabButton m_Active = null;

	private void Start()
	{
		// The button named "BtLevel" starts highlighted if no tab is active yet.
		if (null == LBTabButton.m_Active && "BtLevel" == base.name)
		{
			LBTabButton.m_Active = this;
			base.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_cheng";
		}
	}

	private void OnClick()
	{
		if (null != this.m_Window)
		{
			if (null == LBTabButton.m_Active)
			{
				LBTabButton.m_Active = this;
			}
			else
			{
				// Restores the previous tab's sprite before this one is highlighted.
				LBTabButton.m_Active.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_lv";
				LBTabButton.m_Active = this;
			}
			base.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "bt_cheng";
			this.m_Window.ChangeTab(this.m_Tab);
			UIFloatMenu.Close();
		}
	}
}
