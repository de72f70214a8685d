/*
 * Greys out a UI object tree: SetObjState tints every active SpriteState sprite and every active
 * UILabel in the target and its children grey. SetNomal ignores its state type and always applies
 * grey.
 */
using UnityEngine;

public class SpriteState : MonoBehaviour 
{
    private UISprite m_sprite;

	// Use this for initialization
	void Awake () 
    {
        // Requires a UISprite on the same object; without one SetNomal throws.
        m_sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetNomal(E_SpriteStateType eType)
    {
        m_sprite.color = Color.gray;
    }

    public static void SetObjState(GameObject target, E_SpriteStateType eType)
    {
        if(null == target)
        {
            Debug.LogWarning("target == null");
            return;
        }

        SpriteState[] states = target.GetComponentsInChildren<SpriteState>();

        foreach(SpriteState state in states)
        {
            state.SetNomal(eType);
        }

        UILabel[] labels = target.GetComponentsInChildren<UILabel>();

        foreach (UILabel label in labels)
        {
            label.color = Color.gray;
        }
    }
}
