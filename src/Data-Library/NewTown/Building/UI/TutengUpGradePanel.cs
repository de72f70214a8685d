/*
 * Runs the shared upgrade-panel setup from the base class when Unity starts it.
 */
using UnityEngine;

public class TutengUpGradePanel : BuildingUpgradePanel
{
    void Start()
    {
        Init();
    }
}
