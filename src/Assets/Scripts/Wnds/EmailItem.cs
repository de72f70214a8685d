/*
 * Loads one email row under a parent through AssetBundleLoader and, once it is ready, names it and
 * fills its title from EmailMain.allEmailData plus a read or unread marker. UpdateItem destroys
 * the row once its index has left that map, and OnClick stores the selection in EmailPanel.
 */
using UnityEngine;

public class EmailItem : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    int m_iIndex;

	public UILabel m_labelTitle;

    public static void Create(int iIndex, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        string path = "DynamicPrefabs/Email/EmailItem";

        AssetBundleLoader.AddChild(parent, path, iIndex, onFinish);
    }

    void Ready(object param)
    {
        int iIndex = (int)param;

        // The name is the negated index minus one: index 0 becomes "-1" and index 3 becomes "-4".
        name = ( -1 - iIndex).ToString();
        Init(iIndex);
    }

    void Init(int iIndex)
    {
        EmailData emailData = (EmailData)EmailMain.allEmailData[iIndex];

        m_iIndex = iIndex;
        m_labelTitle.text = emailData.strEmailTitle;
        if (emailData.iBeReaded == 0)
        {
            m_labelTitle.text += "(未读)";
        }
        else
        {
            m_labelTitle.text += "(已读)";
        }
    }

    /// <summary>
    /// Returns false while the index is still in allEmailData, and true only after destroying this
    /// row.
    /// </summary>
    bool UpdateItem()
    {
        if (EmailMain.allEmailData.ContainsKey(m_iIndex))
        {
            return false;
        }

        Destroy(gameObject);

        return true;
    }

    void OnClick()
    {
        EmailPanel.m_iSelectedIndex = m_iIndex;
        EmailData emailData = (EmailData)EmailMain.allEmailData[m_iIndex];

        // Only the label changes here; the stored iBeReaded value is not written.
        if (emailData.iBeReaded == 0)
        {
            m_labelTitle.text = emailData.strEmailTitle + "(已读)";
        }
    }
}
