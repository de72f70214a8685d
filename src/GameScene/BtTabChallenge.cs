/*
 * Switches the PvP window to the challenge tab. It resets the other tab's sprite, sets this
 * button's selected sprite, informs the WndPvp two parents up and plays the tab sound.
 */
using UnityEngine;

public class BtTabChallenge : MonoBehaviour 
{
    public UIImageButton m_BtOther;

	void OnClick()
	{
        if ( null != m_BtOther )
        {
            m_BtOther.normalSprite = "bt_chengse";
            m_BtOther.target.spriteName = m_BtOther.normalSprite;
            m_BtOther.target.MakePixelPerfect();
        }
        GetComponent<UIImageButton>().normalSprite = "bt_chengse2";

        transform.parent.parent.GetComponent<WndPvp>().SetTabState( WndPvp.ETabState.挑战 );
		
		AudioMain.PlaySoundAudio (AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
	}
}
