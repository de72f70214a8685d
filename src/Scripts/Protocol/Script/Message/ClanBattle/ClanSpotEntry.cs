// 战队领地对话框 (ClanDlgSpot) 的一格: 战队占领的一个资源点; 没占领时为空位, 未开启时开启条件由对话框写进 lbCond
using UnityEngine;

public class ClanSpotEntry : MonoBehaviour
{
	public UILabel lbName;	// 资源点名字
	public UILabel lbCond;	// 未开启时的开启条件

	// spotInfo.iSpotID 为 0 (0 不是资源点ID, 见 ResourceScenceData): 没有占领资源点 (未开启时 clan 为 null, 对话框另写 lbCond)
	public void Init(ClanData clan, CMD_G_ResSpotInfo spotInfo)
	{
		lbName.text = string.Empty;
		lbCond.text = string.Empty;

		if (spotInfo.iSpotID != 0)
		{
			lbName.text = ResourceSpotData.GetSpotData(spotInfo.iScenceID, spotInfo.iSpotID).GetSpotName();
		}
	}
}
