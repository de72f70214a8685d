/*
 * Shows or removes an activity overlay under the city panel through the static SetFace: true loads
 * the prefab and stores its component when the loader's callback runs, and false destroys the
 * stored instance and clears the reference.
 */
using UnityEngine;

public class CityActivityFace : MonoBehaviour 
{
	static CityActivityFace m_hInstance = null;
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	public static void SetFace(bool bActivity)
	{
		if (bActivity)
		{
            // The reference is set only inside the callback, so a second true call before loading
            // completes still sees null and starts another load.
            if (m_hInstance == null)
			{
                GameObject parent = GameObject.Find("PanelGame/City");
				if (parent != null)
				{
                    AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/CityActivityFace", null, delegate(GameObject go)
                    {
                        m_hInstance = go.GetComponent<CityActivityFace>();
                    });
                }
			}
		}
		else
		{
            if (m_hInstance != null)
			{
				GameObject.Destroy(m_hInstance.gameObject);
				m_hInstance = null;
			}
		}
	}
}
