/*
 * Lays out a stretchable bar from a left cap, a mirrored right cap and a tiled middle, sized once
 * at Start from Width.
 */
using UnityEngine;

public class Background : MonoBehaviour 
{
    public UISprite Left;
    public UISprite Right;
    public UITiledSprite Middle;

	public int fixWidth;
    public int Width = 600;

    void Awake()
    {
        // Pivots and depths are set only when all three sprites are assigned, and the middle draws
        // above the caps.
        if( Left!=null && Right!=null && Middle!=null )
        {
            Left.pivot = UIWidget.Pivot.Left;
            Right.pivot = UIWidget.Pivot.Left;
            Middle.pivot = UIWidget.Pivot.Center;
            Left.depth = 0;
            Right.depth = 0;
            Middle.depth = 1;
        }

    }

    // Use this for initialization
    void Start()
    {
        UpdateDisplay();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void UpdateDisplay()
    {
        Left.transform.localPosition = new Vector3(-Width / 2, 0, 0);
        Right.transform.localPosition = new Vector3(Width / 2, 0, 0);
        // The right cap takes the left cap's width negated, which mirrors it.
        Right.transform.localScale = new Vector3(-Left.transform.localScale.x, Right.transform.localScale.y, Right.transform.localScale.z);
        Middle.transform.localPosition = Vector3.zero;
        // The middle width is Width minus both caps plus fixWidth, e.g. 600 - 2*40 + 4 = 524.
        Middle.transform.localScale = new Vector3(Width - Left.transform.localScale.x * 2 + fixWidth, Left.transform.localScale.y, 1);
    }
}
