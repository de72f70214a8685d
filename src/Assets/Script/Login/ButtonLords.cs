/*
 * Tracks which profession button is chosen, using static state shared by every ButtonLords
 * instance. InitState must run before any selection: it records "LordsSelect/Button2" as the
 * chosen button and disables its collider. Selecting swaps colliders and sprites between the new
 * and old button, then stores the profession.
 */
using UnityEngine;

public class ButtonLords : MonoBehaviour
{
    static GameObject m_objOldButton;
  
	// Use this for initialization
	void Start () {
	}

    static LordsProfession m_eLordProfession = LordsProfession.FirePriest;

    public static void InitState()
    {
        m_objOldButton = GameObject.Find("LordsSelect/Button2");
        m_objOldButton.collider.enabled = false;
      
      
    }

	// Update is called once per frame
	void Update () {
	
	}

    public static LordsProfession profession
    {
        get { return m_eLordProfession; }
    }

    void ChangeObjectState(GameObject newObject, GameObject oldObject)
    {
		// Disabling the new button's collider stops it being clicked again, while the old one
		// becomes clickable.
		newObject.collider.enabled = false;
		oldObject.collider.enabled = true;
		
		UISprite sp = newObject.GetComponentInChildren<UISprite>();
		sp.spriteName = "box_chuangjianjuese1";
		sp.MakePixelPerfect();

		UISprite spOld = oldObject.GetComponentInChildren<UISprite>();
		spOld.spriteName = "box_chuangjianjuese2";
		spOld.MakePixelPerfect();
    }

    void SelectOneProfession(LordsProfession eProfession)
    {
        //不能重复点击同一个职业
        ChangeObjectState(this.gameObject, m_objOldButton);
        m_eLordProfession = eProfession;
        m_objOldButton = this.gameObject;
    }
}
