/*
 * Handles the two buttons of a SelectWindow, told apart by GameObject name. Button1 and Button2
 * each run the matching window callback if one is set, then destroy the whole window, so it closes
 * even without a callback. Any other name only logs an error.
 */
using UnityEngine;


public class SelectButton : MonoBehaviour {

    public SelectWindow m_father;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        switch (gameObject.name)
        {
            case "Button1":
                ClickButton1();
                break;
            case "Button2":
                ClickButton2();
                break;
            default:
                Debug.LogError("err");
                break;
        }
    }

    private void ClickButton1()
    {
        // 按钮回调
        if (m_father.selectButton1 != null)
        {
            m_father.selectButton1();
        }

        Destroy(m_father.gameObject);
    }

    private void ClickButton2()
    {
        if (m_father.selectButton2 != null)
        {
            m_father.selectButton2();
        }
        Destroy(m_father.gameObject);
    }

   
}
