/*
 * Draws a string as a row of sprites from an atlas, one sprite per character named preffix plus
 * that character, with text inside braces naming a single sprite. Sprites are pooled in listSp and
 * reused, and unused ones are hidden. Each value is laid out left to right and then shifted for
 * the alignment. SetValue waits for the atlas to load when an asset bundle loader exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Number : MonoBehaviour {
	public UIAtlas atlas;
	public string preffix;
	/// <summary>
	/// Holds the last drawn string; SetVal returns early when given the same text, so ClearnNum
	/// empties it to force the next value to redraw.
	/// </summary>
	public string numbers ="123456";
	private List<UISprite> listSp = new List<UISprite>();
	public Vector3 scale = Vector3.one;
	public Vector2 split = new Vector2 (0, 0);
	public Color color = new Color (1, 1, 1, 1);
	public ALIGN align;

	private Transform mTrans;
	public enum ALIGN
	{
		LEFT,
		MIDDLE,
		RIGHT
	}

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}
	#region create

	void UINumber(UISprite sp, string num)
	{
		sp.gameObject.name = num.ToString();
		sp.pivot = UIWidget.Pivot.Left;
		sp.atlas = atlas;
		// If the atlas has no sprite of that name, the atlas is removed so the slot draws nothing.
		if(sp.atlas.GetSprite(preffix+num) != null){
			sp.spriteName = preffix+num;
		}else{
			sp.atlas = null;
		}
		sp.depth = 10;
		sp.MakePixelPerfect ();
		sp.transform.localScale = new Vector3 (sp.transform.localScale.x * scale.x, sp.transform.localScale.y * scale.y, sp.transform.localScale.z * scale.z);
		sp.color = color;
	}
	#endregion

	/// <summary>
	/// set the current number;
	/// </summary>
	void SetVal (string number)
	{

		if (numbers == number) {
			return;
		}
		numbers = number;

		List<string> listVal = new List<string> ();
		System.Text.StringBuilder sb = null;
		// Example: "1{ab}2" gives the entries "1", "ab", "2". Characters after an unclosed '{' are
		// dropped.
		for (int i=0; i<numbers.Length; i++) {
			switch (numbers [i]) {
			case '{':
				sb = new System.Text.StringBuilder ();
				break;
			case '}':
				listVal.Add (sb.ToString ());
				sb = null;
				break;
			default:
				if (sb == null) {
					listVal.Add (numbers [i].ToString ());
				} else {
					sb.Append (numbers [i]);
				}
				break;
			}
				
		}
		float width = split.x;

		for (int i= 0; i<listVal.Count; i++) {
			UISprite sp = null;
			if (i < listSp.Count) {
				sp = listSp [i] as UISprite;
				sp.gameObject.SetActive (true);
			} else {
				sp = NGUITools.AddChild<UISprite>(gameObject);
				listSp.Add (sp);
			}
			UINumber (sp, listVal [i]);
			Vector3 pos = sp.gameObject.transform.localPosition;
			pos.x = width;
			sp.gameObject.transform.localPosition = pos;
			// Each slot advances by the sprite's pixel-perfect width times scale.x, plus split.x
			// and split.y; the first slot starts at split.x.
			width += sp.transform.localScale.x + split.x + split.y;
		}

		for (int i = listVal.Count; i< listSp.Count; i++) {
			listSp [i].gameObject.SetActive (false);
		}
		float posWidth = 0;
		switch (align) {
		case ALIGN.LEFT:
			posWidth = 0;
			break;
		case ALIGN.MIDDLE:
			// Example: a total width of 100 with MIDDLE shifts every sprite by -50, centring the
			// row on this object.
			posWidth = -width / 2;
			break;
		case ALIGN.RIGHT:
			posWidth = -width;
			break;
		}
		for (int i=0; i<listVal.Count; i++) {
			listSp[i].cachedTransform.localPosition += new Vector3(posWidth,0,0);
		}
	}
	
	public void SetValue (string number)
	{
		if (AssetBundleLoader.Singleton) {
			AssetBundleLoader.LoadAtlas (atlas.name, null, (UIAtlas a, UISprite s) => {
				SetVal (number);	
			});
		} else {
			SetVal (number);
		}
	}
	public void ClearnNum()
	{
		foreach(UISprite s in listSp)
		{
			GameObject.Destroy(s.gameObject);
		}
		listSp.Clear();
		numbers = string.Empty;
	}
}
