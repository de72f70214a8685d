/*
 * Shows one member's name and grade, activating the grade icon on every update in case it started
 * hidden.
 */
using UnityEngine;

public class SCPvPMemberPower : MonoBehaviour
{
    public UILabel labelName;
    public SCPowerGradeIcon gradeIcon;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateDisplay(string name, int grade)
    {
        Debug.LogError(name);
        labelName.text = name;
        gradeIcon.gameObject.SetActive(true);
        gradeIcon.InitDisplay(grade);
    }
}
