/*
 * Drives the dragon ball panel. InitDisplay shows each ball slot's open state, enables the find
 * button only when a ball can be found, and shows the wishing effect when a wish is possible. A
 * click on the find button either spins the dragon for one second and then hands over to
 * WndDragonBall.MoveDragonBall, or opens the find window when no wish is available.
 */
using UnityEngine;

public class PanelDragonBall : MonoBehaviour {

    public GameObject goEffect;
    public Transform tfDragon;
    public UISprite spWishingEffect;


    public DragonBallSlot[] ballSlots;

    public DBButtonFind dbButtonFind;

    bool bDragonRotation = false;

    DragonBallData dragonBallData = new DragonBallData();

	// Use this for initialization
	void Start () {
        GlobalMethod.RegistObjectMessage(dbButtonFind.gameObject, this.gameObject, "ButtonGet", UIButtonMessage.Trigger.OnClick, true);	
	}
	
	// Update is called once per frame
	void Update () {

        if (bDragonRotation)
        {
            DragonRotation();
        }
	}

    public void InitDisplay()
    {
        for (int i = 0; i < ballSlots.Length; i++)
        {
            // Slot i shows ball number i + 1, so ball numbers start at 1.
            ballSlots[i].InitDisplay(dragonBallData.GetBallOpen(i + 1));
        }

        // Enabled state uses the "bt_jihuo1" sprite and the button animation. Disabled state turns
        // off click and collider and shows "bt_jihuo2".
        if (dragonBallData.CanFindBall())
        {
            dbButtonFind.gameObject.GetComponent<UIImageButton>().enabled = true;
            dbButtonFind.gameObject.GetComponent<BoxCollider>().enabled = true;
            dbButtonFind.gameObject.GetComponent<UIImageButton>().normalSprite = "bt_jihuo1";
            dbButtonFind.gameObject.GetComponentInChildren<UISprite>().spriteName = "bt_jihuo1";
            dbButtonFind.gameObject.SetActive(true);


            
            GlobalMethod.RegistObjectMessage(dbButtonFind.gameObject, this.gameObject, "ButtonGet", UIButtonMessage.Trigger.OnClick, true);	
            dbButtonFind.StartAnimation();
        }
        else
        {
            dbButtonFind.gameObject.GetComponent<UIImageButton>().enabled = false;
            dbButtonFind.gameObject.GetComponent<BoxCollider>().enabled = false;
            dbButtonFind.gameObject.GetComponentInChildren<UISprite>().spriteName = "bt_jihuo2";
            dbButtonFind.StopAnimation();
        }


        

        if (dragonBallData.CanWising())
        {
            WishEffect();
        }
    }

    void WishEffect()
    {
        spWishingEffect.gameObject.SetActive(true);
    }

    void DragonRotationStop()
    {
        WndDragonBall.mIntance.MoveDragonBall();
    }

    void DragonRotation()
    {
        // The dragon turns 800 degrees per second about z while bDragonRotation is set.
        tfDragon.Rotate(new Vector3(0, 0, Time.deltaTime * 800f));
    }

    void ButtonGet(GameObject go)
    {
        dbButtonFind.StopAnimation();

        // If a wish is possible, the dragon spins for 1s before DragonRotationStop starts the
        // window's sequence. Otherwise the find window opens under Unit.goTemp.
        if (dragonBallData.CanWising())
        {
            bDragonRotation = true;
            tfDragon.gameObject.SetActive(true);
            Invoke("DragonRotationStop", 1f);
            spWishingEffect.gameObject.SetActive(false);
        }
        else
        {
            WndDragonBallFind.Create(Unit.goTemp);
        }
    }
}
