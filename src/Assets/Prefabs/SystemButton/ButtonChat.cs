/*
 * Chat buttons with isRemind set join a shared static list on Start and leave it on destroy, so
 * SetRemind can put the same reminder effect on every one; a click removes that effect and opens
 * the chat window.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonChat : MonoBehaviour {

    private UISpriteAnimationEx effectRemind;
    public static List<ButtonChat> mInstanceList = new List<ButtonChat>();
    private static GameObject parent;
    public bool isRemind = true;
    public bool isChangeParent = false;
    void Start()
    {
        if (isRemind)
            mInstanceList.Add(this);
    }

	// Update is called once per frame
	void Update () {
	}

    public static void SetChatWndParen(GameObject go)
    {
        parent = go;
    }

    public static void SetRemind()
    {
        foreach (ButtonChat bc in mInstanceList)
        {
            GlobalMethod.CreateEffectAnimation(bc.gameObject, "DynamicPrefabs/UIEffects/ui_5026", "5026_", false, 0.8f, "_UniqueAnimation");
        }
    }

    void OnClick()
    {
        GlobalMethod.DeleteEffectAnimation(gameObject);

        CollidersEvent.mChangeUI = isChangeParent ? false : true;

        // With isChangeParent set, the window goes under the object last given to SetChatWndParen,
        // so that call must come first; otherwise null is passed.
        MasterWnd2.Create("WndChat", isChangeParent ? parent : null);
    }

    void OnDestroy()
    {
        mInstanceList.Remove(this);
    }
}
