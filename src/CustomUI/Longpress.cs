/*
 * Turns a held press into a single OnLongpress message. OnPress starts the timer. Update sends
 * OnLongpress to this GameObject's components once the hold exceeds ToggleLongPress seconds, then
 * clears the press so it fires only once per press. A drag of more than 2 units on either axis in
 * one event cancels it.
 */
using UnityEngine;

public class Longpress : MonoBehaviour {

    bool bPressed = false;
    // 按下的时间
    float fLongPressed = 0.0f;
    public float ToggleLongPress = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (bPressed)
        {
            fLongPressed += Time.deltaTime;
            if(fLongPressed > ToggleLongPress)
            {
                SendMessage("OnLongpress", SendMessageOptions.DontRequireReceiver);
                bPressed = false;
            }
        }
	}

    // 按下
    void OnPress(bool pressed)
    {
        bPressed = pressed;
        if (bPressed)
        {
            fLongPressed = 0.0f;
        }
    }
    // 拖动
    void OnDrag(Vector2 delta)
    {
        if(Mathf.Abs(delta.x) > 2.0f 
            || Mathf.Abs(delta.y) > 2.0f)
        {
            bPressed = false;
        }
    }
}
