/*
 * Holds the title, two button captions and two button callbacks for a two-choice dialog.
 * SelectButton reads the callbacks and destroys this window after a choice. The text setters write
 * straight to the labels, so those labels must be assigned first.
 */
using UnityEngine;


// 选择窗口（遣散新手村，遣散英雄）
public class SelectWindow : MonoBehaviour {

    private ButtonMsg m_dSelect1;
    private ButtonMsg m_dSelect2;

    public UILabel m_titleLabel;
    public UILabel m_select1Label;
    public UILabel m_select2Label;

    // Use this for initialization
    void Start () {
	
	}

    void Update () {

    }

    public ButtonMsg selectButton1
    {
        set { m_dSelect1 = value; }
        get { return m_dSelect1; }
    }

    public ButtonMsg selectButton2
    {
        set { m_dSelect2 = value; }
        get { return m_dSelect2; }
    }

    // 设置标题、按钮名字
    public string strTitle
    {
        set { m_titleLabel.text = value; }
    }
    public string strSelect1
    {
        set { m_select1Label.text = value; }
    }
    public string strSelect2
    {
        set { m_select2Label.text = value; }
    }
}
