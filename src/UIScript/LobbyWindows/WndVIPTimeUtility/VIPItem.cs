// VIP等级列表里的一项(DynamicPrefabs/VIP/VIPItem)：一个VIP等级的名称，点击后由所在的VIP窗口选中
using UnityEngine;

public class VIPItem : MonoBehaviour
{
	public UILabel m_lbName;

	private int m_iGrade = 0;

	/// <summary>
	/// 在 parent 下创建一个VIP等级项
	/// </summary>
	public static void CreateItem(GameObject parent, int iGrade, AssetBundleLoader.DelegateAdded onFinish)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/VIP/VIPItem", iGrade, onFinish);
	}

	void Ready(object param)
	{
		// The param is unboxed straight to int, so it must be a boxed int like the grade handed to
		// CreateItem; grade 7 then names the object "07", while grades of 100 and up stay
		// unpadded.
		m_iGrade = (int)param;
		// 列表按名字排序、MarkControl 按名字选中
		name = m_iGrade.ToString().PadLeft(2, '0');

		G_VipType vipType = new G_VipType();
		// A grade missing from the table is only logged; the label is still set from vipType as it
		// stands.
		if (ScriptInfo.GetVipTypeInfo(m_iGrade, ref vipType) == 0)
		{
			Debug.LogError("error type = " + m_iGrade);
		}
		m_lbName.text = GlobalMethod.SetStringColor(Converter.RealTrim(vipType.cName), vipType.iR, vipType.iG, vipType.iB, 255);
	}

	public int GetVipGrade()
	{
		return m_iGrade;
	}

	public string GetVipName()
	{
		return VIPMain.GetVipName(m_iGrade);
	}
}
