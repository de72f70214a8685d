using UnityEngine;

/// <summary>
/// Info popup. The exit button destroys the whole popup object.
/// </summary>
public class WndDBInfo : MonoBehaviour {

    public GameObject buttonExit;

	// Use this for initialization
	void Start () {

        GlobalMethod.RegistObjectMessage(buttonExit, this.gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void ButtonExit(GameObject go)
    {
        Destroy(gameObject);
    }
}
