/*
 * One resource choice among sibling slots that share the static selectID, which starts at 1. A
 * click finds the previously selected sibling by a name equal to its resID, hides its marker and
 * marks this slot.
 */
using UnityEngine;

public class SelectResSlot : MonoBehaviour
{
    public int resID;
    public GameObject buttonSelect;
    public IconValue iconRes;

    static public int selectID = 1;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(G_CSFightBet bet)
    {
        // The absolute value is used, so a negative bet amount still shows as a positive count.
        iconRes.Init(GuideLack.ELackType.ELT_RES, bet.iResID, Mathf.Abs(bet.iNum), string.Empty, null);
    }

    void OnClick()
    {
        if (selectID == resID)
        {
            return;
        }

        Transform trans = this.transform.parent.FindChild(selectID.ToString());
        if(trans != null)
        {
            trans.GetComponent<SelectResSlot>().buttonSelect.SetActive(false);
        }

        selectID = resID;
        buttonSelect.SetActive(true);
    }
}
