/*
 * Each frame, this decides whether the current mouse press or first touch landed inside the
 * target's rectangle, and stores the result in isClick for other code to read. The screen point
 * goes through mCamera into world space, then into the target parent's local space, and is
 * compared with bounds built from the target's local position and scale.
 */
using UnityEngine;

public class ClickCollider : MonoBehaviour
{
    public enum ClickType
    {
        NULL,
        ClickOn,
        ClickOut,
    }
    public Camera mCamera;
    public Transform target;
    public ClickType isClick = ClickType.NULL;

    protected float limitLeft;
    protected float limitRight;
    protected float limitUp;
    protected float limitDown;

    Vector3 clickScreenPos;
    bool clickDown = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        CheckClick();
    }

    public void CheckClick()
    {
        if (target == null)
            return;

        clickDown = false;

        if (Input.GetMouseButtonDown(0))
        {
            clickDown = true;
            clickScreenPos = Input.mousePosition;
        }
        // The touch check runs after the mouse check, so when both happen the first touch's
        // position wins. A touch counts on every frame a finger stays down, not only the frame it
        // lands.
        if (Input.touchCount > 0)
        {
            clickDown = true;
            clickScreenPos = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
        }

        if (clickDown)
        {
            Vector3 clickPos = mCamera.ScreenToWorldPoint(clickScreenPos);
            // The limits come from target.localPosition, so the click must be in the same parent
            // space to compare.
            Vector3 posInTarget = target.parent.InverseTransformPoint(clickPos);

            UIWidget.Pivot pivot = target.GetComponentInChildren<UISprite>().pivot;

            // With a Top pivot the box reaches a full localScale.y below the position, so y=100
            // and scale.y=40 give 60 to 100. Any other pivot centres the box, giving 80 to 120.
            if (pivot == UIWidget.Pivot.Top)
            {
                limitLeft = target.localPosition.x - target.localScale.x / 2;
                limitRight = target.localPosition.x + target.localScale.x / 2;
                limitUp = target.localPosition.y - target.localScale.y;
                limitDown = target.localPosition.y;
            }
            else
            {
                limitLeft = target.localPosition.x - target.localScale.x / 2;
                limitRight = target.localPosition.x + target.localScale.x / 2;
                limitUp = target.localPosition.y - target.localScale.y / 2;
                limitDown = target.localPosition.y + target.localScale.y / 2;
            }

            if (posInTarget.x >= limitLeft && posInTarget.x <= limitRight
                && posInTarget.y >= limitUp && posInTarget.y <= limitDown)
            {
                isClick = ClickType.ClickOn;
            }
            else
            {
                isClick = ClickType.ClickOut;
            }
        }
        else
        {
            // isClick only holds ClickOn or ClickOut during the frame a press is seen.
            isClick = ClickType.NULL;
        }
    }
}
