/*
 * Floating "+count" popups shown under the main UI's clan button. While MainUI is absent, the
 * static Create adds counts to a pending total and flushes it when the UI is present. Each tip
 * rises, fades and destroys itself, and the static m_tipList sets the vertical slot from each live
 * tip's position in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpotProductTip : MonoBehaviour {
    public PropItem m_prop;

    /// <summary>
    /// Pending total not yet shown. ClearSaveInfo discards it.
    /// </summary>
    static int m_iTotalCount;
    static List<SpotProductTip> m_tipList = new List<SpotProductTip>();
    static public void ClearSaveInfo() {
        m_iTotalCount = 0;
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// A zero count only flushes the pending total. For example, 10 with no MainUI stores 10, then
    /// 5 with MainUI shows 15 and resets the total to 0.
    /// </summary>
    static public void Create(G_NomalValue nValue) {
        if (nValue.iCount == 0) {
            if (MainUI.Singleton != null && m_iTotalCount != 0) {
                nValue.iCount = m_iTotalCount;
                Create(MainUI.Singleton.btnClan.gameObject, nValue);
                m_iTotalCount = 0;
            }
        } else {
            if (MainUI.Singleton != null) {
                nValue.iCount += m_iTotalCount;
                Create(MainUI.Singleton.btnClan.gameObject, nValue);
                m_iTotalCount = 0;
            } else {
                m_iTotalCount += nValue.iCount;
            }
        }
    }

    static public void Create(GameObject parent, G_NomalValue nValue) {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ResourceGrab/SpotProductTip", nValue);
    }

    void Ready(System.Object param) {
        Init((G_NomalValue)param);
    }

    void Init(G_NomalValue nValue) {
        m_prop.SetInfoNew(nValue, 30, 30, "+");
        TweenPosition tween = gameObject.AddComponent<TweenPosition>();
        // Each live tip lowers the slot by 25. The first tip moves 50 to 80 and the second 25 to
        // 55.
        tween.from = new Vector3(0f, 50 - 25 * m_tipList.Count, -10f);
        tween.to = new Vector3(0f, 80 - 25 * m_tipList.Count, -10f);
        tween.duration = 1f;
        tween.onFinished = OnPopFinished;

        Debug.Log("Init");
        m_tipList.Add(this);
    }

    /// <summary>
    /// After the rise, the position tween is removed and alpha fades to 0 over 0.5 s after a 1 s
    /// delay, then the object is destroyed.
    /// </summary>
    void OnPopFinished(UITweener tween) {
        Destroy(tween);
        TweenColor tColor = gameObject.AddComponent<TweenColor>();
        tColor.from = new Color(1f, 1f, 1f, 1f);
        tColor.to = new Color(1f, 1f, 1f, 0f);
        tColor.duration = 0.5f;
        tColor.delay = 1f;
        tColor.onFinished = OnColorFinished;
    }

    void OnColorFinished(UITweener tween) {
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes this tip and moves the remaining tips to slots matching their new list order.
    /// </summary>
    void OnDestroy() {
        m_tipList.Remove(this);
        int idx = 0;
        foreach (var item in m_tipList) {
            item.ReSort(idx++);
        }
        Debug.Log("oNdESTROY");
    }

    /// <summary>
    /// Reuses or adds a TweenPosition and moves from the current position to the slot over 0.5 s.
    /// It ends in OnPopFinished, which starts the fade.
    /// </summary>
    void ReSort(int iIndex) {
        TweenPosition tween = gameObject.GetComponent<TweenPosition>();
        if (tween == null) {
            tween = gameObject.AddComponent<TweenPosition>();
        }

        tween.from = transform.localPosition;
        tween.to = new Vector3(0f, 80 - 25 * iIndex, -10f);
        tween.duration = 0.5f;
        tween.onFinished = OnPopFinished;
        tween.Reset();
    }
}
