/*
 * Colours the two link lines of a pairing by setting the sprite of every child sprite under each
 * line.
 */
using UnityEngine;

public class SCPvPLine : MonoBehaviour
{
    public int pos;
    public GameObject[] lines;
    private string[] lineSpriteName = new string[] { "win_link_01", "win_link_02" };

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateDisplay(int win, bool flag = false)
    {
        // Win 2 highlights the first line and 1 the second, while 0 sets both from flag; any other
        // value leaves both lines unchanged.
        switch (win)
        {
            case 2:
                SetLineColor(lines[0], true);
                SetLineColor(lines[1], false);
                break;
            case 1:
                SetLineColor(lines[0], false);
                SetLineColor(lines[1], true);
                break;
            case 0:
                SetLineColor(lines[0], flag);
                SetLineColor(lines[1], flag);
                break;
        }
    }

    void SetLineColor(GameObject line, bool flag)
    {
        foreach (UISprite sp in line.GetComponentsInChildren<UISprite>())
        {
            // True selects the first sprite name, false the second.
            sp.spriteName = lineSpriteName[flag ? 0 : 1];
        }
    }
}
