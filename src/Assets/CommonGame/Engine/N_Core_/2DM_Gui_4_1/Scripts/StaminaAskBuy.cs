/*
 * Wires a dialog's Cancel and Confirm buttons to its own handlers and publishes the live dialog in
 * the static gGameObject, which OnDestroy clears again. Cancel destroys the dialog; Confirm has no
 * effect.
 */
using UnityEngine;

public class StaminaAskBuy : MonoBehaviour
{
    static public GameObject gGameObject = null ;

	// Use this for initialization
	void Start ()
    {
        gGameObject = gameObject ;
        GlobalMethod.RegistObjectMessage(transform.FindChild("Button - Cancel").gameObject, gameObject, "ButtonCancel", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(transform.FindChild("Button - Confirm").gameObject, gameObject, "ButtonConfirm", UIButtonMessage.Trigger.OnClick, true);
    }
	
	// Update is called once per frame
	void Update ()
    {        
	}

    void OnDestroy()
    {
        gGameObject = null ;
    }

    void ButtonCancel(GameObject go)
    {
        Destroy(gameObject);
    }

    void ButtonConfirm(GameObject go)
    {
        
    }

}
