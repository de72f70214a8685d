// 宠物面板的进度条(经验、资质、饱食度)：进度条和 "当前/总数" 文字
using UnityEngine;

public class MySlider : MonoBehaviour
{
	public UISlider m_slider;
	public UILabel m_labelProgress;

	/// <summary>
	/// 设置进度
	/// </summary>
	/// <param name="iValue">bCurrent 为 true 时是当前值; 否则是离总数还差的值(宠物训练面板传 总数-当前值)</param>
	/// <param name="iTotal">总数</param>
	/// <param name="bCurrent">iValue 是否就是当前值</param>
	public void SetSlider(int iValue, int iTotal, bool bCurrent = false)
	{
		int iCur = bCurrent ? iValue : iTotal - iValue;

		m_slider.sliderValue = (float)iCur / iTotal;
		m_labelProgress.text = iCur + "/" + iTotal;
	}
}
