/*
 * Hides its own game object when clicked, with no other effect.
 */
using UnityEngine;

public class BtCharge : MonoBehaviour 
{
	void OnClick()
	{
		gameObject.SetActive(false);
	}


}
