/*
 * Keeps the one selected building model in a static field shared by all instances: selecting
 * another model clears the old highlight first, reselecting the same one does nothing, and null
 * only clears.
 */
using UnityEngine;

public class BuildingMarkMain : MonoBehaviour
{
    static private BuildingModel m_oldBuilding;

    /// <summary>
    /// 更新选中主建筑.
    /// </summary>
    /// <param name="building"></param>
    static public void UpdateSelectedBuilding(BuildingModel building)
    {
        if (building == m_oldBuilding)
            return;

        if (null != m_oldBuilding)
        {
            m_oldBuilding.SetBeSelected(false);
        }

        if (building)
        {

            building.SetBeSelected(true);
        }

        //缓存.
        m_oldBuilding = building;
    }

    void Start()
    {

    }

    void Update()
    {

    }
    void Ondestroy()
    {
        m_oldBuilding = null;
    }
}
