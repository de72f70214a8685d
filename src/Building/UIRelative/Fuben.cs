using UnityEngine;

public class Fuben : MonoBehaviour {

    public UISprite m_skin;


	// Use this for initialization
	void Start () {
        // The skin always comes from the Fuben5 atlas and is loaded without a completion callback.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Building/Fuben/Fuben5", m_skin, null);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (ClanData.MyData == null)
        {
            // 没有部落的情况
            
        }
    	
    }
}
