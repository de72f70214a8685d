/*
 * A skill-cast slot that shows the tip for its Skill child when clicked while activated. The
 * static slotPupup tracks the one slot whose skill list is open, so opening one list closes the
 * other. HideSkillList tweens the child SkillSlots back to the origin, destroys them after the
 * 0.15 s tween, and scales the back sprite.
 */
using UnityEngine;

public class CastSlot : BaseSlot {
    public const float Width = 75f;
    public const float Height = 75f;
    /// <summary>
    /// The slot whose list is open, or null when none is open.
    /// </summary>
    private static CastSlot slotPupup;
    UISprite spBack;

    void Awake() {
        // 禁用掉遮罩
        mvToggle = MoveToggle.None;

        spBack = cachedTransform.Find("Back").GetComponent<UISprite>();
    }

    void Start() {
    }

    void Update() {
    }

    protected override void OnClick() {
        if (bActivate) {
            Toggle(true);
            MasterWnd.Wnd.ShowItemTip(GetComponentInChildren<Skill>());
            if (slotPupup != null) {
                slotPupup.HideSkillList();
            }
            // Example: click A and A opens; click A again and it closes, leaving null; click B
            // while A is open and A closes, then B opens.
            if (slotPupup != this) {
                PopupSkillList();
                slotPupup = this;
            } else {
                slotPupup = null;
            }
        }
    }

    void OnTweenFinished(UITweener tween) {
        Destroy(tween);
    }

    private void PopupSkillList() {
    }

    private void HideSkillList() {
        SkillSlot[] slots = GetComponentsInChildren<SkillSlot>();
        foreach (SkillSlot i in slots) {
            TweenPosition.Begin(i.gameObject, 0.15f, Vector3.zero).method = UITweener.Method.EaseOut;
            Destroy(i.gameObject, 0.15f);
        }
        // Sets y to the current x. Example: a scale of (2, 5, 1) becomes (2, 2, 1).
        Vector3 vector = new Vector3(spBack.cachedTransform.localScale.x,
                                        spBack.cachedTransform.localScale.x,
                                        1f);
        TweenScale.Begin(spBack.gameObject, 0.15f, vector).method = UITweener.Method.EaseOut;
    }

    /// <summary>
    /// Lets other code close whichever list is open.
    /// </summary>
    public static void HideList () {
        if (slotPupup != null) {
            slotPupup.HideSkillList();
            slotPupup = null;
        }
    }

    public override string strObj {
        get { return "DynamicPrefabs/UIUnit/Skill"; }
    }
}
