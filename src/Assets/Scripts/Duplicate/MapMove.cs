/*
 * Scrolls the map to a stage marker with a smooth slowdown and keeps it inside the window limits.
 * SetAimSceneID works out the target from the marker in DuplicateScenario.EnemyMap and picks a
 * steady deceleration; Update then moves the map each frame until the timer runs out and reports
 * each position to screenAuto.
 */
using UnityEngine;

public class MapMove : MonoBehaviour
{
    public static int guideSceneID = -1;

    public ScreenAuto screenAuto;
    public Vector3 windowCenter = Vector3.zero;
    public float windowWidth;
    public float windowHeight;
    public float mapWidth;
    public float mapHeight;

    protected float limitLeft;
    protected float limitRight;
    protected float limitUp;
    protected float limitDown;

    float m_fTime = 0;
    Vector3 m_AimPos = Vector3.zero;
    Vector3 m_Speed = Vector3.zero;
    Vector3 m_a = Vector3.zero;

    void Start()
    {
    }

    void Update()
    {
        if (m_fTime > 0)
        {
            m_fTime -= Time.deltaTime;

            // Speed falls by the deceleration each frame, so the map slows toward the target;
            // every step is clamped.
            m_Speed -= m_a * Time.deltaTime;
            Vector3 pos = transform.localPosition;
            pos.x += m_Speed.x * Time.deltaTime;
            pos.y += m_Speed.y * Time.deltaTime;

            transform.localPosition = LimitPostion(pos);

            screenAuto.MapPosChange(gameObject.transform.localPosition);
        }
    }

    /// <summary>
    /// 计算坐标是否在边界内，超出取边界
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Vector3 LimitPostion(Vector3 pos)
    {
        // The map can move half the gap between map size and window size either side of
        // windowCenter.
        limitLeft = windowCenter.x - (mapWidth - windowWidth)/2;
        limitRight = windowCenter.x + (mapWidth - windowWidth) / 2;
        limitDown = windowCenter.y - (mapHeight - windowHeight) / 2;
        limitUp = windowCenter.y + (mapHeight - windowHeight) / 2;

        if (pos.x < limitLeft)
        {
            pos.x = limitLeft;
        }
        if (pos.x > limitRight)
        {
            pos.x = limitRight;
        }
        if (pos.y < limitDown)
        {
            pos.y = limitDown;
        }
        if (pos.y > limitUp)
        {
            pos.y = limitUp;
        }
        return pos;
    }

    //设置移动到的关卡ID
    public void SetAimSceneID(int ID,float time,bool IsMove)
    {
        m_AimPos = DuplicateScenario.EnemyMap.transform.FindChild(ID.ToString()).localPosition;
        // The target x is the panel's local x plus its clip x minus the marker's x, and the target
        // y is the marker's y negated.
        m_AimPos.x = screenAuto.panelMap.transform.localPosition.x + screenAuto.panelMap.clipRange.x - m_AimPos.x;
        m_AimPos.y = -m_AimPos.y;

        m_AimPos = LimitPostion(m_AimPos);

        m_fTime = time;
        if (!IsMove)
        {
           // Without movement the timer is zeroed and only screenAuto gets the target; this
           // transform is not moved here.
           m_fTime = 0;
           screenAuto.MapPosChange(m_AimPos);
        }
        else
        {
            Vector3 deltaPos = m_AimPos - transform.localPosition;
            deltaPos *= 2;
            float deltaTime = time * time;
            // The deceleration stops the map just at the target: a = 2d / t² and start speed a·t.
            // For a distance of 300 and a time of 1 second, both are 600, and 600·1 − 600·1²/2 =
            // 300.
            m_a = deltaPos / deltaTime;
            m_Speed = m_a * time;
        }
    }

    public void SetAimSceneID(int ID)
    {
        SetAimSceneID(ID, 1, true);
    }

    public static void SetTaskGuideSceneID(int ID)
    {
        guideSceneID = ID;
    }

    public void SetPosition(Vector3 pos)
    {
        screenAuto.MapPosChange(LimitPostion(pos));
    }
}
