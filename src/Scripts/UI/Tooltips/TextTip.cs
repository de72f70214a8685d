/*
 * Shows text near the last touch. The background is sized from the font's printed size times the
 * label scale plus the borders, and the tip is placed under the object named "PanelUI 3 Toast".
 */
using UnityEngine;

public class TextTip : MonoBehaviour 
{
	public const string PATH = "DynamicPrefabs/UIToolTip/TextTip";
	public UISlicedSprite spBack;
	public UILabel label;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Init(string text, GameObject go)
	{
		Vector2 preExtent = label.font.CalculatePrintedSize(text, true, UIFont.SymbolStyle.None);
		// The measured size is in font units, so it is scaled by the label's transform.
		preExtent = new Vector2(preExtent.x * label.transform.localScale.x, preExtent.y * label.transform.localScale.y);
	        
		label.text = text;
		spBack.transform.localScale = new Vector3(spBack.border.x + spBack.border.z + preExtent.x, spBack.border.y + spBack.border.w + preExtent.y, 1);
	        
		// 计算 Tips应处的位置：
		transform.position = UICamera.lastHit.point;
		float offsetX = spBack.transform.localScale.x / 2;
		// A tip to the right of the world origin is shifted left by half its width, and one on the
		// left is shifted right; a 200-wide tip at x > 0 moves by -100.
		if(transform.position.x > 0) offsetX = -offsetX;
		transform.localPosition = new Vector3(transform.localPosition.x + offsetX, transform.localPosition.y, 0);
	}

	public static TextTip Show(string text, GameObject goObj)
	{
        GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIToolTip/TextTip", GameObject.Find("PanelUI 3 Toast"));
        TextTip tip = go.GetComponent<TextTip>();
		tip.Init(text, goObj);
		return tip;
	}
}
