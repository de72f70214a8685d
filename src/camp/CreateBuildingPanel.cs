using UnityEngine;

//==========================建设新建筑面板---预置体物件上的脚本
public class CreateBuildingPanel : BuildingUpgradePanel
{
    // Use this for initialization
    void Start()
    {
        // Only Init runs on Start. Nothing here sets m_buildingData, which UpdateDisplay reads.
        Init();
    }
}
