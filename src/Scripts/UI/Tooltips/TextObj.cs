/*
 * Shows its text in a TextTip while the object is pressed and removes it on release. The tip
 * reference is kept so that the release can destroy it.
 */
using UnityEngine;

public class TextObj : MonoBehaviour 
{
	public string text;
	private TextTip tip;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void ShowTip(bool bShow)
	{
		if(bShow)
			tip = TextTip.Show(text, gameObject);
		else if(tip)
		{
			// The release case needs this reference; a release with no tip does nothing.
			Destroy(tip.gameObject);
			tip = null;
		}
	}
	
	void OnPress(bool pressed)
	{
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIToolTip/TextTip",
		                             (GameObject go) =>
		                             {
												ShowTip(pressed);
		                                     });
	}
}
