/*
 * BtEmail opens EmailPanel when clicked. EmailData wraps one EmailDataInfo record and exposes its
 * fields, decoding the byte-array title and sender name as UTF-8 text.
 */
using UnityEngine;
using System;
using System.Text;

public class BtEmail : MonoBehaviour
{
	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		EmailPanel.Create();
	}
}

public class EmailData
{
    /// <summary>
    /// Holds a freshly built record until SetInfo replaces it, so the getters have something to
    /// read before any data arrives.
    /// </summary>
    EmailDataInfo m_emailData = new EmailDataInfo();

    public EmailData()
    {
    }

    public void SetInfo(EmailDataInfo emailData)
    {
        m_emailData = emailData;
    }

    public void SetBeReaded()
    {
        m_emailData.iBeReaded = 1;
    }

    public EmailDataInfo GetInfo()
    {
        return m_emailData;
    }

    public string strEmailTitle
    {
        get
        {
            Encoding utf8 = Encoding.UTF8;
            // The byte buffer is decoded whole, and TrimEnd drops the trailing '\0' characters
            // that fill the unused part of it.
            return utf8.GetString(m_emailData.szTitle).TrimEnd('\0');
        }
    }

    public string strName
    {
        get
        {
            Encoding utf8 = Encoding.UTF8;
            return utf8.GetString(m_emailData.szName).TrimEnd('\0');
        }
    }
    public int iUserID
    {
        get { return m_emailData.iUserID; }
    }

    public EmailDataInfo emailData
    {
        get { return m_emailData; }
    }

    public int iIndex
    {
        get { return m_emailData.iIndex; }
    }

    public int iBeReaded
    {
        get { return m_emailData.iBeReaded; }
    }
}
