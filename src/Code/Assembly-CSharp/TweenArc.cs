/// <summary>
/// Tween the object along a parabola line
/// </summary>

using UnityEngine;

public class TweenArc : UITweener
{
    public Vector3 from;

    public Vector3 to;

    // Rotation ahead
    public bool directToDest = false;

    Transform mTrans;
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    /// <summary>
    /// Tween's current value.
    /// </summary>
    public Vector3 position
    {
        get
        {
            return cachedTransform.localPosition;
        }  
        set   
        {
            cachedTransform.localPosition = value;    
        }
    }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate (float factor, bool isFinished)
    {
        float yDiffer = to.y - from.y;

        // _a is the acceleration that covers yDiffer in exactly duration seconds, so y grows with
        // the square of elapsed time while x and z move linearly, bending the path into an arc.
        float _a = yDiffer / Mathf.Pow(duration, 2);
        Vector3 tmpPos = new Vector3();
        tmpPos.z = from.z + (to.z - from.z) * factor;
        tmpPos.x = from.x + (to.x - from.x) * factor;
        // Both branches come to from.y + yDiffer * factor²; the second one avoids dividing by a
        // zero duration. With yDiffer 4 and factor 0.5, y rises by 1.
        tmpPos.y = duration > 0f ? from.y + _a * Mathf.Pow(duration * factor, 2) : from.y + yDiffer * factor * factor;
        // Turns local +x toward this frame's step direction; this is skipped while the object sits
        // exactly at the origin.
        if (directToDest && cachedTransform.localPosition != Vector3.zero)
        {
            transform.localRotation = Quaternion.FromToRotation(Vector3.right, tmpPos - cachedTransform.localPosition);
        }
        cachedTransform.localPosition = tmpPos;
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenArc Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenArc comp = UITweener.Begin<TweenArc>(go, duration);
        comp.from = comp.position;
        comp.to = pos;

        // A non-positive duration jumps straight to the end position and disables the tween.
        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
