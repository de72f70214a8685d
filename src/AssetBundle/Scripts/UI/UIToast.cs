// 飘字的显隐: 其下各控件淡入 appearDura 秒, 停留 stayDura 秒, 再淡出 disappearDura 秒, 之后销毁飘字物体
using UnityEngine;

/// <summary>
/// Fades every UIWidget under this object, plus twWid, from transparent to opaque over appearDura
/// seconds, holds full opacity for stayDura, fades out over disappearDura, then destroys the
/// GameObject. Update adds each frame's time to mTime and picks the phase from the cumulative
/// boundaries. SetDuration replaces the three lengths, and Update uses the new boundaries from the
/// next frame.
/// </summary>
public class UIToast : MonoBehaviour
{
    /// <summary>
    /// 消息气泡背景, 与飘字的其它控件一同淡入淡出
    /// </summary>
    public UIWidget twWid;
    public float appearDura = 0.25f;
    public float stayDura = 1.5f;
    public float disappearDura = 0.5f;

    private float mTime = 0f;
    private bool bShown = false;

    public void SetDuration(float appear, float stay, float disappear)
    {
        appearDura = appear;
        stayDura = stay;
        disappearDura = disappear;
    }

    void Update()
    {
        mTime += Time.deltaTime;
        if (mTime < appearDura)
        {
            // With the defaults, at mTime 0.1 the alpha is 0.1 / 0.25 = 0.4; when appearDura is 0
            // this branch is never entered, so no division by zero happens here.
            SetAlpha(mTime / appearDura);
        }
        else if (mTime < appearDura + stayDura)
        {
            // 停留期间只在开始时置为全显, 其间控件自己的动画 (如 SwitchSprite) 不受干扰
            if (!bShown)
            {
                SetAlpha(1f);
                bShown = true;
            }
        }
        else if (mTime < appearDura + stayDura + disappearDura)
        {
            // With the defaults, at mTime 2.0 the alpha is 1 - (2.0 - 1.75) / 0.5 = 0.5, and once
            // mTime passes 2.25 the object is destroyed.
            SetAlpha(1f - (mTime - appearDura - stayDura) / disappearDura);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void SetAlpha(float alpha)
    {
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
        {
            widget.alpha = alpha;
        }
        if (twWid != null)
        {
            twWid.alpha = alpha;
        }
    }
}
