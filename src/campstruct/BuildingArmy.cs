using UnityEngine;

public class BuildingArmy : BaseBuildingPanel
{
    // Use this for initialization
    void Start()
    {
        // Only Init runs on Start. InitBaseInfo is reached only through SendMessage from the
        // factories.
        Init();
    }

    // Update is called once per frame

    void Update()
    {

    }

}
