/*
 * Shows a world boss ranking board: the player's own row and up to ten other ranked players. init
 * expects data[0] to be the player's own entry and data[1] onward the ranking; it loads the row
 * prefab, then builds or reuses rows, and fills the own-rank labels straight away. Row GameObjects
 * are cached in goRankingMap by 1-based position and are hidden rather than destroyed when a later
 * list is shorter.
 */
using UnityEngine;

public class BossRankingInfo : MonoBehaviour 
{
	const int RANKING_NUM_MAX = 10;
	/// <summary>
	/// Hurt values at or above this are shown in units of ten thousand.
	/// </summary>
	const int HURT_VALUE_LIMIT = 100000000;
	
	public UILabel labelTips;
	public ArtDigits artRanking;
	public UILabel labelMyRanking;
	public UILabel labelMyHurtValue;
	public UILabel labelMyHurtPercent;

	public GameObject goUserList;

	public UIDraggablePanel draggablePanel;
	
	/// <summary>
	/// Row objects keyed by 1-based position; each entry is added inside a creation callback.
	/// </summary>
	private XMap<int, object> goRankingMap = new XMap<int, object>();
	
	/// <summary>
	/// Copy of bReward; when false, MyRanking shows digits for ranks above 100 as well.
	/// </summary>
	private bool bFlag = true;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void init(CMD_G_WorldBossUserInfo[] data, bool bReward = true)
	{
		bFlag = bReward;
		
		WorldBossRankingList.LoadPrefab(delegate(GameObject go) {
			RankingList(data, bReward);
		});

		// A null array shows the unranked state through a default entry whose rank is 0.
		MyRanking(data == null ? new CMD_G_WorldBossUserInfo() : data[0]);
	}
	
	private void MyRanking(CMD_G_WorldBossUserInfo myRanking)
	{
		string str = string.Empty;
		labelMyRanking.text = string.Empty;
		labelMyHurtValue.text = string.Empty;
		labelMyHurtPercent.text = string.Empty;
		artRanking.gameObject.SetActive(false);

		// Rank 0 means the player did not take part; with bFlag set, ranks over 100 also get text
		// instead of digits.
		if(myRanking.iRanking == 0)
		{
			str = "       未参战";
		}
		else if(myRanking.iRanking > 100 && bFlag)
		{
			str = "       未上榜";
		}
		else
		{
			artRanking.gameObject.SetActive(true);
			artRanking.SetValue(myRanking.iRanking, ArtDigits.EAlign.Middle);
			labelMyHurtValue.text = HurtTxt((int)myRanking.iHurtValue);
			labelMyHurtPercent.text = (myRanking.fHurtPercent * 100.0f).ToString("0.00") + "%";
		}
		labelTips.text = "我的排名：[FFDF98]" + str + "[-]";
	}
	
	private void RankingList(CMD_G_WorldBossUserInfo[] data, bool bReward = true)
	{
		int index = 0;
		
		if(data != null)
		{
			// Index 0 is skipped because it holds the player's own entry; at most RANKING_NUM_MAX
			// rows are read.
			for(int i=1; i<Mathf.Min(RANKING_NUM_MAX + 1, data.Length); ++i)
			{
				CMD_G_WorldBossUserInfo userInfo = data[i];
				// A zero user ID ends the list early.
				if(userInfo.dwUserID == 0)
				{
					break;
				}
				index ++;
				// Copied so each callback keeps its own position rather than the loop's final
				// index.
				int tmpInt = index;
				if(!goRankingMap.ContainsKey(index))
				{
					WorldBossRankingList.Create(goUserList, userInfo, delegate(GameObject go) {
						go.name = userInfo.iRanking.ToString();
						// Rows stack downward 45 units apart: position 3 sits at -90.
						go.transform.localPosition = new Vector3(0f, -45f * (tmpInt - 1), 0f);
						goRankingMap.Add(tmpInt, go);
					}, bReward);
				}
				else
				{
					((GameObject)goRankingMap[tmpInt]).SetActive(true);
					(((GameObject)goRankingMap[tmpInt])).name = userInfo.iRanking.ToString();
					(((GameObject)goRankingMap[tmpInt])).GetComponent<WorldBossRankingList>().Init(userInfo, bReward);
				}
			}
		}
		
		// Hides cached rows past the last one filled; Max keeps the start at 1 when no rows were
		// filled.
		for(int i=Mathf.Max(1, index + 1); i <= goRankingMap.Count; ++i)
		{
			 if(goRankingMap.ContainsKey(i))
			 {
				((GameObject)goRankingMap[i]).SetActive(false);
			 }
		}
		
		if(bReward)
		{
			goUserList.GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}
	
	public static string HurtTxt(int hurtValue)
	{
		if(hurtValue >= HURT_VALUE_LIMIT)
		{
			// E.g. 123456789 becomes 12345万; integer division drops the remainder.
			return (hurtValue / 10000).ToString() + "万";
		}
		else
		{
			return hurtValue.ToString();
		}
	}
}
