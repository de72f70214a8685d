/*
 * Throws a coin sprite along a random upward arc, then fades it out and destroys it. Start rolls a
 * random launch velocity once and hands it, with gravity m_fG, to a CurveMovement. Update then
 * counts elapsed time and drives the fade from it.
 */
using UnityEngine;

//金币动画
public class GoldsSpray : MonoBehaviour {

	public  float	   m_fMaxXSpeed		= 70.0f;
    public  float      m_fMaxYSpeed     = 700.0f;
    public  float      m_fMaxTime       = 1.0f;
    private float      m_fG             = -1200.0f;
    public  int        m_iMaxStep       = 3;
    public  float      m_fHight         = 100.0f;
    public  float      m_fReboundstrength  = 0.7f;
    public UISprite m_sprite;

    private bool m_bInit;

    // 移动
    private float m_fXSpeed;
    private float m_fYSpeed;
    private float m_fTime;

    //渐渐消失
    private bool m_bDisappear;
    private Color m_color;//透明色

    // 曲线运动
    private CurveMovement m_movement;

    void Start()
    {
        if (!m_bInit)
        {
            RandomMoveInfo();
            m_bInit = true;
        }

    }
    void Update()
    {
        m_fTime += Time.deltaTime;
        // Fading starts only after 0.75 s. With m_fMaxTime 1.0 the alpha jumps to 0.25, falls
        // linearly to 0, and the coin is destroyed on the first frame it would go negative.
        if (m_fTime > 0.75f && m_bDisappear)
        {
            m_color = m_sprite.color;

            m_color.a = m_fMaxTime - m_fTime;
            if (m_color.a < 0.0f)
            {
                m_bDisappear = false;
                Destroy(gameObject);
            }
            else
            {
                m_sprite.color = m_color;
            }
        }
    }

    // 随机移动信息
    private void RandomMoveInfo()
    {
        // With the defaults, horizontal speed is 0 to 70, in either direction after the coin flip
        // below. Vertical speed is 630 to 700.
        m_fXSpeed = Random.Range(0.0f, m_fMaxXSpeed);
        m_fYSpeed = Random.Range(m_fMaxYSpeed * 0.9f, m_fMaxYSpeed);

        if (Random.Range(0, 2) == 0) m_fXSpeed = -m_fXSpeed;       
        m_movement = CurveMovement.AnyMovement(gameObject, m_fXSpeed, m_fYSpeed, 0, m_fG, m_fMaxTime);

        m_bDisappear = true;
    }

    //回弹
    private void OneStepEnd()
    {
        Vector3 origanlSpeed = m_movement.GetCurSpeed();

        m_bDisappear = true;

        CurveMovement.AnyMovement(gameObject, origanlSpeed.x, origanlSpeed.y, 0, m_fG, 0.2f,
           E_PositionType.eLocal);
    }
}
