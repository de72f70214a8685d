// 战队领地对话框 (ClanDlgSpot) 的一格: 战队占领的一个资源点; 没占领时为空位, 未开启时开启条件由对话框写进 lbCond
using UnityEngine;

public class ClanSpotEntry : MonoBehaviour
{
	public UILabel lbName;	// 资源点名字
	public UILabel lbCond;	// 未开启时的开启条件

	// clan 为 null: 这一格未开启; spotInfo.iSpotID 为 0 (0 不是资源点ID, 见 ResourceScenceData): 开启了但没有占领资源点
	public void Init(ClanData clan, CMD_G_ResSpotInfo spotInfo)
	{
		lbName.text = string.Empty;
		lbCond.text = string.Empty;

		if (clan != null && spotInfo.iSpotID != 0)
		{
			ResourceSpotData spot = ResourceSpotData.GetSpotData(spotInfo.iScenceID, spotInfo.iSpotID);
			if (spot != null)
			{
				lbName.text = spot.GetSpotName();
			}
		}
	}
}
