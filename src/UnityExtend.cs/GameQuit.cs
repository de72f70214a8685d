/*
 * Each frame, releasing Escape hides the network wait indicator and calls the SDK exit routine.
 */
using UnityEngine;

public class GameQuit : MonoBehaviour {
	void Start () 
	{
		
	}
	void Update () 
	{
	    if (Input.GetKeyUp(KeyCode.Escape))
	    {
	        NetWaiting.Hide();
			SdkControl.AppExit();
		}
    }
	void QuitGame()
	{
		Application.Quit();
	}
}
