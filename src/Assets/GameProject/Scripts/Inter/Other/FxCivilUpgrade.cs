/*
 * Spawns a short burst of firework particle effects under the GameObject it is attached to, and
 * limits how many bursts run at once. SummonFx adds the component and sets its spawn area and
 * scale through SetRange, and Update then loads one firework about every two thirds of a second at
 * a random point in that area. The static counter goes up in SummonFx and down in OnDestroy.
 * CheckFireWorkList uses that counter to take queued scales from AddFireWork, one per call, only
 * while fewer than MAX_FIRE_WORKS_COUNT bursts are alive.
 */
using UnityEngine;

public class FxCivilUpgrade : MonoBehaviour
{
    private float m_fPosX = 0;              //烟花所在最下方的X轴坐标(引索)
    private float m_fPosY = 0;              //烟花所在最下方的Y轴坐标(引索)
    private float m_fRangeX = 0;            //烟花在X轴内的出现范围(-m_fRangeX, m_fRangeX)
    private float m_fRangeY = 0;            //烟花在Y轴内的出现范围(-m_fRangeY, m_fRangeY)
    private float m_fScale = 1;             //烟花的缩放比例
    private float m_fTimer = 0;             //时间计算器
    private int m_iCount = 0;               //烟花生成数量
    private const int m_iMaxCount = 5;      //最大生成数量

    private const int MAX_FIRE_WORKS_COUNT = 5; //屏幕上同时最多放5个烟花;
    /// <summary>
    /// First-in, first-out queue of scales that AddFireWork appends to and CheckFireWorkList takes
    /// from the front.
    /// </summary>
    private static System.Collections.Generic.List<float> m_fireWorksList = new System.Collections.Generic.List<float>();
    /// <summary>
    /// Shared by every instance: counts components added by SummonFx and not yet destroyed.
    /// </summary>
    private static int m_iCreatedFireWorks = 0;
    private void Start()
    {
        m_fTimer = 0.0f;
        m_iCount = 0;
    }

    private void Update()
    {
        // The timer runs at 1.5 times real time. The first frame spawns at once because the timer
        // goes above 0. The next spawn waits until the timer passes 1, about 0.67 s of real time,
        // and so on.
        m_fTimer += Time.deltaTime * 1.5f;
        if (m_fTimer > m_iCount)
        {
			m_iCount ++;
			// The spawned firework becomes a child of this GameObject, so localPosition is
			// relative to it. The offsets are random within ±m_fRangeX and ±m_fRangeY around
			// (m_fPosX, m_fPosY).
			AssetBundleLoader.AddChild(gameObject, "FullEffect/Firework", null, delegate(GameObject go) {
				go.layer = 9;
	            go.transform.localPosition = new Vector3(m_fPosX + Random.Range(-m_fRangeX, m_fRangeX), m_fPosY + Random.Range(-m_fRangeY, m_fRangeY), 0f);
	            ParticleEmitter particle = go.GetComponent<ParticleEmitter>();
	            particle.minSize *= m_fScale;
	            particle.maxSize *= m_fScale;

	            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_FIREWORKS);
			});
        }

        // Destroy(this, 5) removes only this component, 5 seconds later; the spawned children
        // stay. That removal triggers OnDestroy, which frees a slot for CheckFireWorkList.
        if (m_iMaxCount <= m_iCount) Destroy(this, 5);
    }

    void OnDestroy()
    {
        m_iCreatedFireWorks--;
    }

    /// <summary>
    /// 设置烟花生成的范围
    /// </summary>
    /// <param name="fPosX"> 烟花X轴上的坐标(引索) </param>
    /// <param name="fPosY"> 烟花Y轴上的坐标(引索) </param>
    /// <param name="fRangeX"> 烟花在X轴上的生成范围 </param>
    /// <param name="fRangeY"> 烟花在Y轴上的生成范围 </param>
    public void SetRange(float fPosX, float fPosY, float fRangeX, float fRangeY, float fScale)
    {
        m_fPosX = fPosX;
        m_fPosY = fPosY;
        m_fRangeX = fRangeX;
        m_fRangeY = fRangeY;
        m_fScale = fScale;
    }

    public static void SummonFx(float fScal = 1)
    {
        SummonFx(GameObject.Find("Anchor/PanelUI 3 Toast"), 0, 50, 200, 200, fScal);
    }

    public static void SummonFx(GameObject go, float fPosX, float fPosY, float fRangeX, float fRangeY, float fscale)
    {
        FxCivilUpgrade civil = go.AddComponent<FxCivilUpgrade>();
        civil.SetRange(fPosX, fPosY, fRangeX, fRangeY, fscale);
        m_iCreatedFireWorks++;
    }

    public static void AddFireWork(float fScale)
    {
        m_fireWorksList.Add(fScale);
    }

    public static void CheckFireWorkList()
    {
        // Starts at most one queued burst per call, so a full queue drains over repeated calls as
        // slots free up.
        if (m_iCreatedFireWorks < MAX_FIRE_WORKS_COUNT && m_fireWorksList.Count > 0)
        {
            SummonFx(m_fireWorksList[0]);
            m_fireWorksList.RemoveAt(0);
        }
    }
}
