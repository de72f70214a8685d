/*
 * Shows one wishing slot: its reward icons come from the dragon ball table row for index, and its
 * button sends a wish request carrying that index. While the current touch is over a child of the
 * front item goItems[0], Update calls OnClick, which reads the horizontal drag direction and
 * rotates the items one step through ItemMove. animationBallMove.enabled doubles as the busy flag:
 * OnClick sets it and ItemMoveEnd clears it.
 */
using UnityEngine;

public class WishingBallSlot : MonoBehaviour
{
    public int index;
    public UISpriteAnimationEx animationBallMove;

    public GameObject[] goItems = new GameObject[3];
    public GameObject buttonWishing;

    enum MoveType
    {
        LEFT = 1,
        RIGHT = 2,

    }

    private const int ITEM_NUM = 4;
    public IconValue[] iconValues;
    float MoveTime = 0.5f;

    // Use this for initialization
    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonWishing, this.gameObject, "ButtonWishing", UIButtonMessage.Trigger.OnClick, true);

        RewardItemInit();
    }



    // Update is called once per frame
    void Update()
    {
        // Nothing happens without a touch. The parent test below makes a press on any child of the
        // front item count as a press on that item.
        if (UICamera.currentTouch == null) return;

        Debug.LogError(UICamera.currentTouch.pressed+",,"+UICamera.currentTouch.current+".."+goItems[0]);
        if (UICamera.currentTouch.current == null || UICamera.currentTouch.current.transform.parent == null) return;
         if (UICamera.currentTouch.current.transform.parent.gameObject == goItems[0])
        {
            Debug.LogError("222222222222222222222222222222");
            OnClick();
        }
    }

    /// <summary>
    /// True, the default, turns off the button's click and collider and greys it with the "bt_hui"
    /// sprite. False leaves the button unchanged.
    /// </summary>
    public void InitDisplay(bool bWishing = true)
    {
        if (bWishing)
        {
            buttonWishing.GetComponent<ImageButton>().enabled = false;
            buttonWishing.GetComponent<BoxCollider>().enabled = false;
            buttonWishing.GetComponent<UISprite>().spriteName = "bt_hui";
        }
    }

    void RewardItemInit()
    {
        G_DragonBall data = new G_DragonBall();
        if (ScriptInfo.GetDragonBall(index, ref data) > 0)
        {
            GlobalMethod.CostRewardToIconValue(data.iRewardID, iconValues, string.Empty);
            
        }
    }

    /// <summary>
    /// Sends the wish request with the player's game ID and this slot's index in the reward field,
    /// under the active event main command and the wishing sub command.
    /// </summary>
    void ButtonWishing(GameObject go)
    {
        CMD_G_DragonBallWish cmd = new CMD_G_DragonBallWish();
        cmd.dwUID = PlayerInfo.m_dwGameID;
        cmd.iRewordID = index;
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(cmd), CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_DRAGONBALL_WISHING);
    }

    void OnPress(bool isPressed)
    {
    }

    void OnClick()
    {
        Debug.LogError("1");
        // Input is ignored while a move is still playing, so tweens are not stacked on the same
        // items.
        if (animationBallMove.enabled) return;
        // A rightward drag (delta.x > 0) rotates right and plays the ball animation from end to
        // start. A zero delta does nothing.
        if (UICamera.currentTouch.delta.x > 0)
        {

            animationBallMove.enabled = true;
            animationBallMove.bPlayEndToStart = true;
            ItemMove(MoveType.RIGHT);
            Debug.LogError("122222");
        }
        else if (UICamera.currentTouch.delta.x < 0)
        {
            animationBallMove.enabled = true;
            animationBallMove.bPlayEndToStart = false;
            ItemMove(MoveType.LEFT);

            Debug.LogError("======");
        }
    }

    /// <summary>
    /// For LEFT, item i moves to slot i+1 and the last item wraps to 0. For RIGHT, item i moves to
    /// i-1 and item 0 wraps to the last slot. With 4 items, LEFT sends 0→1, 1→2, 2→3 and 3→0.
    /// </summary>
    void ItemMove(MoveType moveType, int itemNum = 4)
    {
        for (int i = 0; i < itemNum; i++)
        {
            int from;
            int to;
            if (moveType == MoveType.LEFT)
            {
                from = i;
                to = (i == itemNum - 1) ? 0 : i + 1;
            }
            else
            {
                from = i;
                to = (i == 0) ? itemNum - 1 : i - 1;
            }

            TweenPosition tweenPosition = goItems[from].GetComponent<TweenPosition>();
            tweenPosition = goItems[from].AddComponent<TweenPosition>();
            tweenPosition.enabled = true;
            tweenPosition.from = goItems[from].transform.localPosition;
            tweenPosition.to = goItems[to].transform.localPosition;
            tweenPosition.duration = MoveTime;
            tweenPosition.eventReceiver = this.gameObject;
            // Only the position tween reports to ItemMoveEnd, which clears the busy flag. Scale
            // and alpha tweens just remove themselves in OnEnd.
            tweenPosition.onFinished = ItemMoveEnd;

            TweenScale tweenScale = goItems[from].GetComponent<TweenScale>();
            tweenScale = goItems[from].AddComponent<TweenScale>();
            tweenScale.enabled = true;
            tweenScale.from = goItems[from].transform.localScale;
            tweenScale.to = goItems[to].transform.localScale;
            tweenScale.duration = MoveTime;
            tweenScale.eventReceiver = this.gameObject;
            tweenScale.onFinished = OnEnd;

            foreach (UIWidget widget in goItems[from].GetComponentsInChildren<UIWidget>())
            {

                TweenAlpha tempAlpla = widget.gameObject.GetComponent<TweenAlpha>();
                tempAlpla = widget.gameObject.AddComponent<TweenAlpha>();
                tempAlpla.enabled = true;
                tempAlpla.from = widget.color.a;
                // The item landing in the front slot fades to full opacity, and every other item
                // fades to half.
                tempAlpla.to = to == 0 ? 1 : 0.5f;
                Debug.LogError(from + ".." + to + ",," + widget.color.a + " ==" + (to == 0 ? 1 : widget.color.a));
                tempAlpla.duration = MoveTime;
                tempAlpla.eventReceiver = this.gameObject;
                tempAlpla.onFinished = OnEnd;

            }

            BoxCollider collider = goItems[i].GetComponentInChildren<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = false;
            }

            goItems[i].GetComponentInChildren<BoxCollider>().enabled = false;
        }


        // Rotating the array after the tweens start keeps indices matched to visual slots. After
        // LEFT, the item that moved from slot 3 to slot 0 becomes goItems[0].
        if (moveType == MoveType.LEFT)
        {
            MoveArrayLeft<GameObject>(goItems, ITEM_NUM);
        }
        else
        {
            MoveArrayRight<GameObject>(goItems, ITEM_NUM);
        }

        // Only the new front item gets its collider back, so it alone takes touches.
        BoxCollider bxCollider = goItems[0].GetComponentInChildren<BoxCollider>();
        if (bxCollider != null)
        {
            bxCollider.enabled = true;
        }
    }


    void OnEnd(UITweener tweener)
    {
        Destroy(tweener);
    }

    void ItemMoveEnd(UITweener tweener)
    {
        Destroy(tweener);
        animationBallMove.enabled = false;
    }

    void AddComment<T>(GameObject go) where T : Component
    {
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>())
        {
            widget.gameObject.AddComponent<T>();
        }
    }

    /// <summary>
    /// Shifts the first len elements up one place and wraps the last to the front: [a,b,c,d]
    /// becomes [d,a,b,c]. A null array is left alone.
    /// </summary>
    void MoveArrayLeft<T>(T[] array, int len = 4)
    {
        if (array == null) return;
        T temp = array[len - 1];
        for (int i = len - 1; i > 0; i--)
        {
            array[i] = array[i - 1];
        }
        array[0] = temp;
    }

    /// <summary>
    /// Shifts the first len elements down one place and wraps the first to the end: [a,b,c,d]
    /// becomes [b,c,d,a].
    /// </summary>
    void MoveArrayRight<T>(T[] array, int len = 4)
    {
        if (array == null) return;
        T temp = array[0];
        for (int i = 0; i < len - 1; i++)
        {
            array[i] = array[i + 1];
        }
        array[len - 1] = temp;
    }
}
