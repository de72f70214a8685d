/*
 * Cross-fades a UISprite through three images in about 1.25 seconds: strFrom fades out over 0.25
 * s, then strTrans appears at full alpha and fades out by 0.75 s, then strTo is set and fades in
 * until 1.25 s. Update advances one elapsed-time counter and a four-state machine in which each
 * state checks only its own end time and writes alpha. End has no case, so nothing changes after
 * it.
 */
using UnityEngine;

public class SwitchSprite : MonoBehaviour
{
    private enum STATUS
    {
        Hide,
        Trans,
        Show,
        End
    }

    private const float hideDura = 0.25f;
    private const float transDura = 0.5f;
    private const float showDura = 0.5f;

    private const float hideTime = 0;
    private const float transTime = hideTime + hideDura;
    private const float showTime = transTime + transDura;
    private const float endTime = showTime + showDura;

    public UISprite sp;
    public UIAtlas atlas;
    public string strFrom;
    public string strTo;
    public string strTrans;
    STATUS status;
    float mDura;

    void Start()
    {
        if(sp == null)
            sp = GetComponent<UISprite>();
        if(atlas == null)
            atlas = sp.atlas;
        // An empty name falls back to the sprite's current name, so any step left unset keeps
        // showing the original image.
        if(string.IsNullOrEmpty(strFrom))
            strFrom = sp.spriteName;
        if(string.IsNullOrEmpty(strTo))
            strTo = sp.spriteName;
        if(string.IsNullOrEmpty(strTrans))
            strTrans = sp.spriteName;

        status = STATUS.Hide;
        mDura = 0;
        
        sp.atlas = atlas;
        sp.spriteName = strFrom;
    }

    void Update()
    {
        mDura += Time.deltaTime;
        switch(status)
        {
            case STATUS.Hide:
                if(mDura > hideDura)
                {
                    status = STATUS.Trans;
                    sp.spriteName = strTrans;
                    sp.alpha = 1;
                }
                else
                {
                    // Linear fade from 1 to 0: at mDura 0.1, alpha is (0.25 - 0.1) / 0.25 = 0.6.
                    sp.alpha = (hideDura - mDura) / hideDura;
                }
                break;
            case STATUS.Trans:
                if(mDura > showTime)
                {
                    status = STATUS.Show;
                    // If the atlas has no strTo sprite, the sprite's GameObject is destroyed
                    // instead of being switched.
                    if(sp.atlas.GetSprite(strTo) != null)
                    {
                        sp.spriteName = strTo;
                    }
                    else
                    {
                        Destroy(sp.gameObject);
                    }
                }
                else
                {
                    // Measured against showTime, so alpha runs from 1 to 0 across 0.25–0.75 s; at
                    // 0.5 s it is (0.75 - 0.5) / 0.5 = 0.5.
                    sp.alpha = (showTime - mDura) / transDura;
                }
                break;
            case STATUS.Show:
                if(mDura > endTime)
                {
                    status = STATUS.End;
                }
                else
                {
                    // Fade-in over the last 0.5 s: at mDura 1.0, alpha is (1.0 - 0.75) / 0.5 =
                    // 0.5.
                    sp.alpha = (mDura - showTime) / showDura;
                }
                break;
        }
    }
}
