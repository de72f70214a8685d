/*
 * Adds 0.001 to the fill every frame. When the fill changes, it moves this object vertically to
 * the fill edge with the same height formula as SacrificeInfo.ProgressUpdate.
 */
using UnityEngine;

public class ProgressAnimation : MonoBehaviour {
	public UIFilledSprite fillSprite;
	private float lastAmount;
	private Vector3 pos = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        fillSprite.fillAmount += 0.001f;
		if(lastAmount != fillSprite.fillAmount)
        {
			lastAmount = fillSprite.fillAmount;
		    
			pos = transform.localPosition;
		    pos.y =  fillSprite.transform.localScale .y* (fillSprite.fillAmount - 0.5f) + 1;
		    transform.localPosition = pos;		    
		}
	}
}
