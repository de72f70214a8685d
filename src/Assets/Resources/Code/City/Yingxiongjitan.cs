/*
 * Loads the building's atlas into its skin sprite when the object starts.
 */
using UnityEngine;

public class Yingxiongjitan : MonoBehaviour
{
    public UISprite m_skin;

    void Start()
    {
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Building/Yingxiongjitan/Yingxiongjitan0", m_skin);
    }

    void Update()
    {

    }
}
