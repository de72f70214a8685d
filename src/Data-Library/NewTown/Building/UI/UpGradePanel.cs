/*
 * Calls the inherited Init when Unity starts the panel, reusing the base upgrade-panel setup.
 */
using UnityEngine;

public class UpGradePanel : BuildingUpgradePanel
{
    void Start()
    {
        Init();
    }
}
