/*
 * Shows one building in a list: SetBuildingItem requests the building type's atlas, which OnLoaded
 * assigns to the sprite when it arrives, scales the sprite into an 80 by 80 box, and passes type
 * and level to the head item.
 */
using UnityEngine;

public class BuildingItem : MonoBehaviour
{
    public UISprite m_spriteBuilding;
    public PanelHeadItem m_head;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    
    public void SetBuildingItem(int iBuildingID,int buildingType, int iLevel)
    {
        BuildingDataInfo.GetBuildingAtalas(buildingType, new CallBackFun(OnLoaded), -1);
        AdjustIconSize(m_spriteBuilding, 80, 80);
        m_head.SetHeadInfo(buildingType, iLevel);
    }

    private void OnLoaded(object param)
    {
        m_spriteBuilding.atlas =(UIAtlas)param;
    }

    /// <summary>
    /// Scales the icon to fit inside iWidth by iHeight while keeping the texture's aspect ratio;
    /// for a 200 by 100 texture in an 80 by 80 box the ratio 2 beats 1, so the scale becomes 80 by
    /// 40.
    /// </summary>
    private void AdjustIconSize(UISprite icon, int iWidth, int iHeight)
    {
        if (icon == null)
        {
            Debug.LogError("error !");
            return;
        }

        if ((float)icon.mainTexture.width / (float)icon.mainTexture.height > (float)iWidth / iHeight)
        {
            float fHeight = (float)iWidth / (float)icon.mainTexture.width * icon.mainTexture.height;
            icon.transform.localScale = new Vector3(iWidth, fHeight, 1);

        }
        else
        {
            float fWidth = (float)iHeight / (float)icon.mainTexture.height * icon.mainTexture.width;
            icon.transform.localScale = new Vector3(fWidth, iHeight, 1);
        }
    }
}
