/*
 * Base for tip windows. AdjustPosition places a tip beside an object from their world-space widget
 * bounds and clamps it vertically between -1 and 1. Hide destroys the first tip under a panel,
 * which defaults to Unit.goTemp.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/** Tip提示类
 *	for All Sorts
 */
public class BaseTip : BaseWnd
{
	BaseObj mObj;		// 存储位置参考对象
	public BaseObj Obj
	{
		set
		{
			mObj = value;
		}
		get
		{
			return mObj;
		}
	}

    /// <summary>
    /// Ajusts the position.
    /// </summary>
    /// <param name="transTip">Transform tip.</param>
    /// <param name="transObj">Transform object.</param>
    public static void AdjustPosition(Transform transTip, Transform transObj)
	{
		Bounds boundTip = NGUIMath.CalculateAbsoluteWidgetBounds(transTip);
		Bounds boundObj = NGUIMath.CalculateAbsoluteWidgetBounds(transObj);
		Vector3 boundSizeTip = boundTip.size;
		Vector3 boundSizeObj = boundObj.size;
		Vector3 vPosObj = boundObj.center;

        // 计算Tip的中心位置
		BaseTip[] arrTip = transTip.GetComponentsInChildren<BaseTip>();	// 自身也是TIP
		// A standalone tip goes left of an object right of centre and right of it otherwise; a
		// nested tip is centred at x 0. For example, an object at x 0.5 with width 0.2 and a tip
		// of width 0.6 gives 0.5 - 0.6 - 0.1 = -0.2.
		if (arrTip.Length == 1)	// 仅自身就证明父对象不存在TIP
		{
			if (transObj.position.x > 0)
				vPosObj.x -= boundSizeTip.x+boundSizeObj.x/2;
			else
				vPosObj.x += boundSizeObj.x/2;
		}
        else
        {
            vPosObj.x = 0;
        }
		vPosObj.y += boundSizeObj.y/2;

        // 计算越界
		if (vPosObj.y > 1.0f)
		{
			vPosObj.y = 1.0f;
		}
		else if (vPosObj.y-boundSizeTip.y < -1.0f)
		{
			vPosObj.y = -1.0f + boundSizeTip.y;
		}
        if (Unit.goTemp)
            vPosObj.z = Unit.goTemp.transform.position.z;

		transTip.position = vPosObj;
    }
    
    public static void Hide(GameObject goPanel = null)
    {
        if (goPanel == null)
            goPanel = Unit.goTemp;

        if (goPanel != null)
		{
			BaseTip tip = goPanel.GetComponentInChildren<BaseTip>();
			if (tip != null)
			{
				GameObject.Destroy(tip.gameObject);
			}
		}
    }

}
