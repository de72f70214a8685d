/*
 * Destroys its own GameObject when a click or touch lands outside a widget's bounds, once 0.2
 * seconds have passed since the object became active. The bounds are measured once in Start; each
 * later press is moved into the parent's space and tested against them.
 */
using UnityEngine;

public class ExitCollider : MonoBehaviour
{
    public Transform aimTransform;
    private float time;
    private Bounds mBounds;
    private Vector3 clickScreenPos;
    private Camera mCamera;
    private bool clickDown;

    void Start()
    {
        // Measures aimTransform when one is set, otherwise this object; the bounds are relative to
        // that transform.
        mBounds = NGUIMath.CalculateRelativeWidgetBounds(aimTransform == null ? transform : aimTransform);
        mCamera = UICamera.currentCamera;
    }

    void Update()
    {
        time += Time.deltaTime;
        // The timer keeps counting, so after 0.2 seconds every frame is checked.
        if (time < 0.2f)
        {
            return;
        }


        clickDown = false;
        if (Input.GetMouseButtonDown(0))
        {
            clickDown = true;
            clickScreenPos = Input.mousePosition;
        }
        // A finger held down counts on every frame, and a touch replaces the mouse position.
        if (Input.touchCount > 0)
        {
            clickDown = true;
            clickScreenPos = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
        }
        if (!clickDown)
        {
            return;
        }
        Vector3 clickPos = mCamera.ScreenToWorldPoint(clickScreenPos);

        Vector3 clickPoint = transform.parent.InverseTransformPoint(clickPos);

        if (!IsPointInBounds(mBounds, clickPoint))
        {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// 触点是否在bounds范围内
    /// </summary>
    /// <param name="bounds"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    bool IsPointInBounds(Bounds bounds, Vector3 pos)
    {
        // The box is shifted by this object's local position because the bounds are relative to
        // it, while the click is in parent space.
        float left = transform.localPosition.x + bounds.center.x - bounds.size.x / 2;
        float right = transform.localPosition.x + bounds.center.x + bounds.size.x / 2;
        float up = transform.localPosition.y + bounds.center.y + bounds.size.y / 2;
        float down = transform.localPosition.y + bounds.center.y - bounds.size.y / 2;

        if (pos.x < left || pos.x > right || pos.y < down || pos.y > up)
        {
            return false;
        }
        return true;
    }
}
