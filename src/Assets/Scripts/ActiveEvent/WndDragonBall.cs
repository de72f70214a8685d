/*
 * Hosts the dragon ball panel and info panel and plays the wishing sequence as a chain of tween
 * callbacks. MoveDragonBall slides the ball panel to centre. MoveDragonBallFinish spins it and
 * fades it and the title out. DragonBallRotationDisappearFinish hides it, reveals the dragon and
 * swaps the title. DragonAppearFinish pops in the wishing slots and starts the chat icons.
 * WishingBallAppearFinish shows the wish buttons and info panel. Each stage destroys the tween
 * that triggered it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WndDragonBall :MasterWnd {

    public static bool bButtonClick = false;

    public PanelDragonBall panelDragonBall;
    public PanelDragonBallInfo panelDragonBallInfo;

    public GameObject goTitle;

    public GameObject goDragon;
    public WishingBallSlot[] wishingBallSlots;

    public GameObject[] goDragonChatIcons;
    public UILabel labelDragon;
    public GameObject goInfo;

    /// <summary>
    /// Set in Start, so PanelDragonBall can start the sequence through MoveDragonBall.
    /// </summary>
    public static WndDragonBall mIntance;

    enum WishingAnimationState
    { 
        WishingEffect = 0,
        DragonRatation= 1,
        DragonBallRatation = 2,
        DragonAppear = 3,
        Treasure = 4,

    }
    bool dragonBallMove = false;
    int chatFrameStae = 0;

	void Start () {

        mIntance = this;
        bButtonClick = false;
        Unit.CreateSubPanel(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
        // Rotation is driven here every frame while the flag is on, and also by the
        // InvokeRepeating started in MoveDragonBallFinish.
        if (dragonBallMove)
        {
            DragonBallRatation();
        }
	}

    protected override IEnumerator InitDisplay()
    {
        InitInterface();
        yield return 1;
    }

    void InitInterface()
    {
        panelDragonBall.InitDisplay();
        panelDragonBallInfo.InitDisplay();
    }

    public override void UpdateDisplay(object obj)
    {
        InitInterface();

    }

    /// <summary>
    /// Hides the info panel and slides the ball panel horizontally to x = 0 over 0.5s, keeping its
    /// y and z.
    /// </summary>
    public void MoveDragonBall()
    {
        panelDragonBallInfo.gameObject.SetActive(false);

        TweenPosition tweener = panelDragonBall.gameObject.AddComponent<TweenPosition>();
        tweener.from = panelDragonBall.transform.localPosition;
        tweener.to = new Vector3(0, panelDragonBall.transform.localPosition.y, panelDragonBall.transform.localPosition.z);
        tweener.duration = 0.5f;
        tweener.eventReceiver = this.gameObject;
        tweener.onFinished = MoveDragonBallFinish;
    }

    void DragonBallRatation()
    {
        // Each call turns the panel by Time.deltaTime * 600 degrees about z.
        panelDragonBall.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 600));
    }


    void MoveDragonBallFinish(UITweener tween )
    {
        Destroy(tween);
        InvokeRepeating("DragonBallRatation",0,0.2f);

        dragonBallMove = true;

        bool bBall = false;
        foreach (UIWidget widget in panelDragonBall.gameObject.GetComponentsInChildren<UIWidget>())
        {
            TweenAlpha temp = widget.gameObject.AddComponent<TweenAlpha>();
            temp.from = 1.0f;
            temp.to = 0f;
            temp.duration = 1f;
            temp.eventReceiver = this.gameObject;
            // Only the first widget's fade gets a finish callback, so the next stage runs once
            // rather than once per widget.
            if (!bBall)
            {
                bBall = true;
                temp.onFinished = DragonBallRotationDisappearFinish;
            }
        }

        // Title fades have no receiver or callback and only run alongside the ball fade.
        foreach (UIWidget widget in goTitle.GetComponentsInChildren<UIWidget>())
        {
            TweenAlpha temp =  widget.gameObject.AddComponent<TweenAlpha>();
            temp.from = 1;
            temp.to = 0;
            temp.duration = 1f;            
        }
    }


    void DragonBallRotationDisappearFinish(UITweener tween)
    {
        Destroy(tween);
        panelDragonBall.gameObject.SetActive(false);
        dragonBallMove = false;
        goDragon.SetActive(true);
        TweenAlpha temp = goDragon.AddComponent<TweenAlpha>();
        temp.from = 0f;
        temp.to = 1;
        temp.duration = 0.8f;
        temp.eventReceiver = this.gameObject;
        temp.onFinished = DragonAppearFinish;
        // The dragon's parent grows from zero width to (1.1, 1.2) over 0.2s while the dragon fades
        // in over 0.8s.
        TweenScale tempScale = goDragon.transform.parent.gameObject.AddComponent<TweenScale>();
        tempScale.from = new Vector3(0, 1, 1);
        tempScale.to = new Vector3(1.1f, 1.2f, 1);
        tempScale.duration = 0.2f;

        foreach (UIWidget widget in goTitle.GetComponentsInChildren<UIWidget>())
        {
            // The widget named "name" switches to the dragon title sprite and resizes to it. Then
            // every title widget fades back in.
            if (widget.name == "name")
            {
                UISprite titleSprite = widget.gameObject.GetComponent<UISprite>();
                titleSprite.spriteName = "win_shenlongxianshi";
                titleSprite.MakePixelPerfect();
            }
            TweenAlpha temp_widget = widget.gameObject.AddComponent<TweenAlpha>();
            temp_widget.from = 0;
            temp_widget.to = 1;
            temp_widget.duration = 0.3f;
            temp_widget.eventReceiver = this.gameObject;
        }

    }

    void DragonAppearFinish(UITweener tween)
    {
        Destroy(tween);
        foreach (WishingBallSlot temp in wishingBallSlots)
        {
            temp.gameObject.SetActive(true);
            TweenScale tempScale = temp.gameObject.AddComponent<TweenScale>();
            tempScale.from = new Vector3(0, 0, 1);
            tempScale.to = new Vector3(1, 1, 1);
            tempScale.duration = 0.3f;
            tempScale.eventReceiver = this.gameObject;
            tempScale.onFinished = WishingBallAppearFinish;
        }

        // After 0.5s, ShowDragonChatFrame reveals one chat icon every 0.2s.
        InvokeRepeating("ShowDragonChatFrame", 0.5f, 0.2f);
    }

    void ShowDragonChatFrame()
    {
        if (chatFrameStae < goDragonChatIcons.Length)
        {
            goDragonChatIcons[chatFrameStae].SetActive(true);
            ++chatFrameStae;
        }
        else
        {
            labelDragon.gameObject.SetActive(true);
            // CancelInvoke with no arguments stops every pending Invoke on this component,
            // including the repeating ball rotation. With 3 icons, calls at 0.5s, 0.7s and 0.9s
            // show the icons, and the call at 1.1s shows the label and stops.
            CancelInvoke();
            chatFrameStae = 0;
        }
    }

    /// <summary>
    /// Each slot's scale tween finishes here, so this runs once for each slot.
    /// </summary>
    void WishingBallAppearFinish(UITweener tween)
    {
        Destroy(tween);
        foreach (WishingBallSlot ball in wishingBallSlots)
        {
            ball.buttonWishing.SetActive(true);
        }

        goInfo.SetActive(true);
        TweenScale temp = goInfo.AddComponent<TweenScale>();
        temp.from = new Vector3(0, 0, 1);
        temp.to = new Vector3(1, 1, 1);
        temp.duration = 0.2f;
    }

    /// <summary>
    /// Hides the wish button on every slot.
    /// </summary>
    public void UpdateWishingButton()
    {
        foreach (WishingBallSlot ball in wishingBallSlots)
        {
            ball.buttonWishing.SetActive(false);
        }
    }
}
