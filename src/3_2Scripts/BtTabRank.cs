/*
 * Switches the PVP window to the ranking tab on click. It resets the other tab button's sprite,
 * marks this button's sprite, tells the grandparent WndPvp, and plays a tab sound.
 */
using UnityEngine;

public class BtTabRank : MonoBehaviour {
    
    public UIImageButton m_BtOther;

    void OnClick() {
        if (m_BtOther != null) {
            m_BtOther.normalSprite = "bt_chengse";
            m_BtOther.target.spriteName = m_BtOther.normalSprite;
            m_BtOther.target.MakePixelPerfect();
        }

        GetComponent<UIImageButton>().normalSprite = "bt_chengse2";

        transform.parent.parent.GetComponent<WndPvp>().SetTabState(WndPvp.ETabState.排行);

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
        
    }
}
