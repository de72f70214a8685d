/*
 * Shows a timed progress bar over a map object, then shrinks it away and runs a completion
 * callback. CreateProgress loads the bar prefab as a child of the given transform's parent, places
 * it at that transform's position and calls Init from the load callback. Update fills the slider
 * over fLastTime seconds, snaps it to full, scales the object down, and finally invokes the
 * callback and destroys itself.
 */
using UnityEngine;

public class HarvestProgress : MonoBehaviour {

    public UISprite m_spriteBack;
    public UISlider m_sliderProgress;

    private TargetFun m_targetFun;
    private float     m_fLastTime;
    private float     m_fCurTime;

	private float     m_fCurSize;

    private bool      m_bIsFull;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Once time is up, the slider is set to 1 a single time. The scale then drops by 0.05 per
        // frame from 1.0. At 0.1 or below, roughly eighteen frames later, the callback runs and
        // the object is removed.
        if (m_fCurTime >= m_fLastTime)
        {
            if (!m_bIsFull)
            {
                m_sliderProgress.sliderValue = 1.0f;
                m_bIsFull = true;
            }
			if (m_fCurSize > 0.1f)
			{
				transform.localScale = new Vector3(m_fCurSize, m_fCurSize, 1.0f);
				m_fCurSize -= 0.05f;
			}
			else
			{
	            if (m_targetFun != null)
	            {
	                m_targetFun();
	            }
	            Destroy(gameObject);
			}
        }
        else
        {
            m_sliderProgress.sliderValue = m_fCurTime / m_fLastTime;
            m_fCurTime += Time.deltaTime;
        }
    }

    public static void CreateProgress(string strSpriteName, float fLastTime, Transform go, TargetFun targetFun)
    {
		AssetBundleLoader.AddChild(go.parent.gameObject, "DynamicPrefabs/CityUnit/Getting",null,delegate(GameObject param){
            Transform trans = param.transform;
            trans.position = go.position;
            trans.localScale = Vector3.one;
            HarvestProgress progress = param.GetComponent<HarvestProgress>();
            progress.Init(strSpriteName, fLastTime, targetFun);
		});
    }

    void Init(string strSpriteName, float fLastTime, TargetFun targetFun)
    {
        m_spriteBack.spriteName = strSpriteName;
        m_spriteBack.MakePixelPerfect();
        m_fLastTime = fLastTime;
        m_fCurTime = 0.0f;
        m_sliderProgress.sliderValue = 0.0f;
		m_fCurSize = 1.0f;
        m_bIsFull = false;

        m_targetFun = targetFun;
    }
}
