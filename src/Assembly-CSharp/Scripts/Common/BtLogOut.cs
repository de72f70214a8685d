/*
 * Handles the OnClick message by calling SdkControl.AppExit.
 */
using UnityEngine;

public class BtLogOut : MonoBehaviour {
	private void OnClick(){
		SdkControl.AppExit ();
	}
}
