using UnityEngine;

public class InfoTipArray : MonoBehaviour {
	public UILabel lbFront;
	public UILabel lbMiddle;
	public UILabel lbBack;
	
	// Use this for initialization
	void Start () {
		InitDisplay();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void InitDisplay() {
		// Each label lists one formation position's attributes, one per line.
		lbFront.text = ArraySlot.GetArrayAttr(ArraySlot.ArrayPos.前军, "\n");
		lbMiddle.text = ArraySlot.GetArrayAttr(ArraySlot.ArrayPos.中军, "\n");
		lbBack.text = ArraySlot.GetArrayAttr(ArraySlot.ArrayPos.后军, "\n");
	}
}
