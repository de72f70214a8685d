/*
 * Slides this object's local position so that a numbered child under "EnemyMap" ends up at the
 * origin, slowing to a stop over a set time. SetAimSceneID works out a constant deceleration and a
 * start speed from the distance to cover. Update applies them each frame to x and y only, and
 * calls the stored end callback once when the time runs out.
 */
using UnityEngine;

public class SceneMove : ItemMove
{
    bool bMove;
    Vector3 vAimPos = Vector3.zero;
    Vector3 vSpeed = Vector3.zero;
    Vector3 vAccel = Vector3.zero;
    float fTime;
    MoveEndCB mEndCallback;

    void Update()
    {
        if (fTime > 0)
        {
            fTime -= Time.deltaTime;
            // Speed is reduced before the position step, so each frame moves with the already
            // reduced speed; the stop lands close to the target rather than exactly on it.
            vSpeed -= vAccel * Time.deltaTime;
            Vector3 pos = transform.localPosition;
            pos.x += vSpeed.x * Time.deltaTime;
            pos.y += vSpeed.y * Time.deltaTime;
            transform.localPosition = LimitBoundary(pos);

        }
       else if (bMove)
        {
            // Cleared before the callback so it runs once per move; mEndCallback itself is kept,
            // so it also runs after later moves started through SetAimSceneID(ID).
            bMove = false;
            
            if (mEndCallback != null)
            {
                mEndCallback();
            }
        }
    }

    /// <summary>
    /// With distance d and time t, accel = 2d/t² and start speed = accel·t, so speed falls linearly
    /// to zero at t after covering d; for example d.x = 100 and t = 1 give accel 200 and start
    /// speed 200, and 200·1 − 200·1²/2 = 100.
    /// </summary>
    void SetAimSceneID(int ID,float time =1)
    {
        bMove = true;

        fTime = time;

        Transform child = transform.FindChild( "EnemyMap/" + ID);
        if (child == null)
        {
            return;
        }
        // Negated because shifting this transform by minus the child's offset puts that child at
        // the parent's origin.
        vAimPos = -child.localPosition;

        vAimPos = LimitBoundary(vAimPos);

        Vector3 one = (vAimPos - transform.localPosition);

        one *= 2;

        float pos = time * time;

        vAccel = one / pos;

        vSpeed = vAccel * time;
    
    }

    public void SetAimSceneID(int ID)
    {
        SetAimSceneID(ID,1);       
    }

    public void SetAimSceneID(int ID,MoveEndCB cb)
    {
        SetAimSceneID(ID, 1);
        mEndCallback = cb;   
    }

    void SpeedChange(ref Vector3 speed, Vector3 accel)
    {
        Vector3 temp = speed;
        temp -= vAccel * Time.deltaTime;
        if (CheckSign(temp.x, speed.x))
        {
            speed.x = temp.x;
        }
        if (CheckSign(temp.y, speed.y))
        {
            speed.y = temp.y;
        }
    }

    bool CheckSign(float value1, float value2)
    {
        if ((value1 >= 0 && value2 >= 0)||
            (value1 <=0 && value2 <= 0))
        {
            return true;
        }
        return false;
    }

}
