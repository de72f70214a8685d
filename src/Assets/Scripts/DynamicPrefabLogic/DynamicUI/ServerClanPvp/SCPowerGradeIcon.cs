/*
 * Shows a power grade as one of three tier icons plus a number of active star objects.
 */
using UnityEngine;

public class SCPowerGradeIcon : MonoBehaviour
{
    public UISprite spIcon;
    public GameObject[] stars;
    private string[] spriteNames = new string[] { "icon_lv1_1", "icon_lv2_2", "icon_lv3_3"};

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitDisplay(int grade)
    {
        // Each tier spans 30 grades and each star 10 of them. For example, grade 45 gives icon
        // 44/30 = 1 and stars 14/10+1 = 2, while grade 100 gives icon 3, clamped to the last one.
        int icon = (grade - 1) / 30;
        if(icon >= 3)
        {
            icon = 2;
        }

        int starNum = 0;
        if (grade > 0)
        {
            starNum = (grade - 1) % 30 / 10 + 1;
        }
        else
        {
            // A grade of 0 or below could give a negative index, so it falls back to the first
            // icon with no stars.
            icon = 0;
        }


        spIcon.spriteName = spriteNames[icon];

        for(int i=0; i<stars.Length; ++i)
        {
            stars[i].SetActive(false);
        }
        for (int i = 0; i < stars.Length && i < starNum; ++i)
        {
            stars[i].SetActive(true);
        }
    }
}
