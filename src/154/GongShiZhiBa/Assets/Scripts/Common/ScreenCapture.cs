/*
 * When another script sets CaptureFlag, the next OnPostRender of this camera copies the full
 * screen into a new Texture2D in t2dScreen and clears the flag, so each set gives one capture.
 */
using UnityEngine;

public class ScreenCapture : MonoBehaviour {
    public static bool CaptureFlag;
    public static Texture2D t2dScreen;
 	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnPostRender()
    {
        if (CaptureFlag)
        {
            Debug.Log("Capture Screen");
            t2dScreen = new Texture2D(Screen.width, Screen.height);
            t2dScreen.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            t2dScreen.Apply();
            CaptureFlag = false;
        }
    }
}
