/*
 * Sets a progress bar's description, its "cur/total" text and its fill fraction.
 */
using UnityEngine;

public class XSlider : MonoBehaviour 
{
    public UISlider m_slider;
    public UILabel m_labelDes;
    public UILabel m_labelProgress;
    public UISprite m_sliderEnd;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetSlider(string strDes, int iCur, int iTotal)
    {
        m_labelProgress.text = iCur.ToString() + "/" + iTotal.ToString();
        m_labelDes.text = strDes;
        m_slider.sliderValue = iCur * 1.0f / iTotal;

        // Hides the end sprite at or below 0.99: 99/100 hides it, and 100/100 leaves it as it is.
        // This method never shows it again.
        if (m_slider.sliderValue <= 0.99 && m_sliderEnd != null)
        {
            m_sliderEnd.gameObject.SetActive(false);
        }
    }
}
