/*
 * Plays a sound for a UI widget when its chosen trigger fires. The hover and press handlers get a
 * bool that says which edge happened, and only the edge that matches `trigger` plays. If no clip
 * is assigned, Start loads the tag-shift clip.
 */
using UnityEngine;

public class AudioButton : MonoBehaviour {
	public AudioClip m_btSound;
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}
	public Trigger trigger = Trigger.OnClick;
	
	void Start()
	{
		if(m_btSound == null)
		{
			m_btSound = AssetBundleLoader.LoadAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
		}
	}
	void OnHover(bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
			    (!isOver && trigger == Trigger.OnMouseOut))
			{
					AudioMain.PlaySoundAudio(m_btSound);
			}
		}
	}
	void OnPress(bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
			    (!isPressed && trigger == Trigger.OnRelease))
			{
					AudioMain.PlaySoundAudio(m_btSound);
			}
		}
	}
	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
				AudioMain.PlaySoundAudio(m_btSound);
		}
	}
}
