/*
 * A clickable label for one resource spot: it shows the spot's name and, on click, rebuilds the
 * scene panel for that spot's scene and destroys its parent object.
 */
using UnityEngine;

public class ButtonSpot : MonoBehaviour
{
    public UILabel m_lbName;

    private ResourceSpotData m_spotData;

	static public void Create(GameObject parent, ResourceSpotData spotData )
	{
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ResourceGrab/ButtonSpot", spotData, null);
	}

    /// <summary>
    /// Casts the creation parameter to spot data; a parameter of another type throws here.
    /// </summary>
    void Ready(System.Object param)
    {
        Init((ResourceSpotData)param);
    }
	// Use this for initialization
	void Start () 
    {
	
	}
	// Update is called once per frame
	void Update () 
    {
	
	}

    private void Init(ResourceSpotData spotData)
    {
        m_spotData = spotData;

        m_lbName.text = m_spotData.GetSpotName();
    }

    private void OnClick()
    {
        ResourceScencePanel.ReCreate(m_spotData.GetScenceData());

        GameObject.Destroy(this.transform.parent.gameObject);
    }
}
