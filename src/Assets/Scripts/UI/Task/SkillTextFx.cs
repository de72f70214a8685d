/*
 * Plays a short pop effect on a sprite: it fades in over the first 0.2 seconds, holds until one
 * second has passed, then grows and fades out quickly and destroys its GameObject.
 */
using UnityEngine;

public class SkillTextFx : MonoBehaviour
{
    float m_fTimer;
    UISprite m_Sp;
    Vector3 m_Size = Vector3.one;
    Color m_Color = Color.white;
    void Start()
    {
        m_Size = transform.localScale;
        m_Sp = gameObject.GetComponent<UISprite>();
        m_fTimer = 0;
        m_Color.r = m_Color.g = m_Color.b = 1;
        m_Color.a = 0;
        UpdateColor();
    }

    // Update is called once per frame
    void Update()
    {
        m_fTimer += Time.deltaTime;
        if (m_fTimer<0.2f)
        {
            m_Color.a = m_fTimer / 0.2f;
            UpdateColor();
        }else if (m_fTimer>1.0f)
        {
           
                // After one second each frame multiplies the scale by 1 + 10·deltaTime and lowers
                // alpha by 10·deltaTime; at 60 fps that is about ×1.17 and −0.17 per frame, so it
                // is gone in about six frames.
                m_Size.x *= (1.0f + 10.0f*Time.deltaTime);
                m_Size.y *= (1.0f + 10.0f * Time.deltaTime);
                transform.localScale = m_Size;
            if (m_Color.a>0.0f)
            {
                m_Color.a -= 10.0f*Time.deltaTime;
            }
            else
            {
                m_Color.a = 0.0f;
                Destroy(gameObject);
            }
            UpdateColor();
        }
    }
    void UpdateColor()
    {
        if (null!=m_Sp)
        {
            m_Sp.color = m_Color;
        }
        else
        {
            Debug.LogError("null sp");
        }
    }
}
