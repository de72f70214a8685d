/*
 * Fills one team leaderboard row with rank, badge, leader name, member count, team name and team
 * power.
 */
using UnityEngine;

public class LBTeamItem : MonoBehaviour
{
	public UISprite m_SpBadge;

	public ArtDigits m_adRank;

	public UILabel m_lbAdmin;

	public UILabel m_lbCount;

	public UILabel m_lbTeamName;

	public UILabel m_lbTeamPower;

	public void SetData(uint iTeamId, int iRank, string szAdmin, int iCount, string szTeamName, int iTeamPower)
	{
		// The rank is shown one higher than passed; ranks 1 to 3 show badge sprites "win_1" to
		// "win_3" and others hide the badge.
		iRank++;
		if (null != this.m_adRank)
		{
			this.m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
			// The badge is updated only when m_adRank is assigned.
			if (null != this.m_SpBadge)
			{
				switch (iRank)
				{
				case 1:
				case 2:
				case 3:
					this.m_SpBadge.gameObject.SetActive(true);
					this.m_SpBadge.spriteName = "win_" + iRank.ToString();
					break;
				default:
					this.m_SpBadge.gameObject.SetActive(false);
					break;
				}
			}
		}
		if (null != this.m_lbAdmin)
		{
			this.m_lbAdmin.text = "[692a00]" + szAdmin.ToString() + "[-]";
		}
		if (null != this.m_lbCount)
		{
			this.m_lbCount.text = "[692a00]" + iCount.ToString() + "[-]";
		}
		if (null != this.m_lbTeamName)
		{
			this.m_lbTeamName.text = "[692a00]" + szTeamName.ToString() + "[-]";
		}
		if (null != this.m_lbTeamPower)
		{
			this.m_lbTeamPower.text = "[ffeeac]" + iTeamPower.ToString() + "[-]";
		}
	}

	private void CheckPlayeInfo()
	{
	}
}
