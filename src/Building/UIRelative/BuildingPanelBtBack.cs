/*
 * On click, destroys this button's parent object together with everything under it.
 */
using UnityEngine;

public class BuildingPanelBtBack : MonoBehaviour {

	void OnClick()
    {
        Destroy(gameObject.transform.parent.gameObject);
	}
}
