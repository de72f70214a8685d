/*
 * Leaves a shrinking mark where the screen is touched. Start loads a ScreenPoint template as an
 * inactive child of m_target. Every m_fTime seconds, while a touch exists, Update copies the
 * template to the first touch's world position just in front of the target. The copy waits 0.2 s,
 * shrinks to zero over 1 s, then OnFinished destroys it.
 */
using UnityEngine;

public class ScreenEffect : MonoBehaviour {
    /// <summary>
    /// The default of -1 lets the timer check pass on every frame.
    /// </summary>
    public float m_fTime=-1;
    public Transform m_target;
    private float m_fCurTime;
    private GameObject m_objEffect;
    private Camera cam;
    private Vector3 m_position;
    void Awake()
    {
		if (m_target == null)
        {
            m_target = transform;
        }
    }
	// Use this for initialization
	void Start () {
        cam = Camera.main;
        if (cam == null)
        {
            cam = GameObject.FindObjectOfType(typeof(Camera)) as Camera;
        }
        if (m_objEffect == null)
        {
			AssetBundleLoader.AddChild(m_target.gameObject,"DynamicPrefabs/Common/ScreenPoint",null,(GameObject go)=>{
				m_objEffect = go;
				go.SetActive(false);
			});
		}
	}
	
	// Update is called once per frame
	void Update () {
        m_fCurTime += Time.deltaTime;
        if (m_fCurTime > m_fTime)
        {
            m_fCurTime = 0;
            if (Input.touchCount > 0)
            {
                // The mark's z is set 0.1 below the target's z.
                float fDeth = m_target.position.z-0.1f;
                if (m_objEffect==null)
                {
					// If a touch comes before the template has loaded, this frame only starts
					// another load and places the template; no mark is shown this time.
					AssetBundleLoader.AddChild(m_target.gameObject,"DynamicPrefabs/Common/ScreenPoint",null,(GameObject go)=>{
						m_objEffect = go;
						m_position = cam.ScreenToWorldPoint(Input.GetTouch(0).position);
						m_position.z = fDeth;
						m_objEffect.transform.position = m_position;
						m_objEffect.SetActive(false);
					});
                }
                else
                {
					Transform t = Instantiate(m_objEffect.transform) as Transform;
					t.parent =m_target;
					m_position = cam.ScreenToWorldPoint(Input.GetTouch(0).position);
					m_position.z = fDeth;
					t.position = m_position;
					TweenScale tsc = t.gameObject.AddComponent<TweenScale>();
					tsc.delay = 0.2f;
					tsc.duration = 1;
					tsc.from = Vector3.one;
					tsc.to = Vector3.zero;
					tsc.onFinished = OnFinished;
					t.gameObject.SetActive(true);
                }
            }
        }
	}
    public void OnFinished(UITweener tween)
    {
        Destroy(tween.gameObject);
    }
}
