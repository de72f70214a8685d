/*
 * Pops the window in by growing its x and y scale from 0.5 to 1 at 2 units per second, about a
 * quarter of a second.
 */
using UnityEngine;

public class WndBattleResult : MonoBehaviour
{
    float m_fSize;
    Vector3 m_vSize = Vector3.one;
    // Use this for initialization
    void Start()
    {
        m_fSize = 0.5f;
        m_vSize.x = m_vSize.y = m_fSize;
        transform.localScale = m_vSize;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_fSize<1.0f)
        {
            m_fSize += 2.0f * Time.deltaTime;
        }
        else
        {
            // A step that passes 1 is clamped back to 1 on the following frame.
            m_fSize = 1.0f;
        }
        m_vSize.x = m_vSize.y = m_fSize;
        transform.localScale = m_vSize;
    }
}
