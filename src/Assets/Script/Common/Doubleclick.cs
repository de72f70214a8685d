using UnityEngine;

public class Doubleclick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The toggle doubleclick性。
    /// </summary>
    public const float ToggleDoubleclick = 0.2f;
    /// <summary>
    /// These are static, so clicks on any Doubleclick objects within 0.2 s of each other form one
    /// double click.
    /// </summary>
    private static float lastClick = 0f;
    private static bool bClick = false;
    void OnClick() 
    {
        float fCur = Time.realtimeSinceStartup;
        if (((lastClick + ToggleDoubleclick) > fCur) && bClick)
        {
            // Cleared so that a third quick click starts a new pair.
            bClick = false;
            SendMessage("OnDoubleclick", SendMessageOptions.DontRequireReceiver);
        }else
        {
            bClick = true;
        }
        lastClick = fCur;
    }
}
