/*
 * Ties a slider to either effect or music volume. Awake copies the stored value into the slider,
 * and each change is written back through AudioMain, which saves it.
 */
using UnityEngine;

public class VolumnControl : MonoBehaviour {
	
	public enum EType
	{
		Sound,
		Music,
	}
	public UISlider sliderVolumn;	
	public EType type;
	// Use this for initialization
	void Awake () {
		if(type==EType.Sound)
			sliderVolumn.sliderValue = AudioMain.SoundVolume;
		else
			sliderVolumn.sliderValue = AudioMain.MusicVolume;
	}
	
	void OnSliderChange(float val)
	{
		if (type == EType.Sound)
			AudioMain.SoundVolume = val;
		else 
			AudioMain.MusicVolume = val;
	}
}
