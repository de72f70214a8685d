/*
 * Entry button for the duplicate: it stops the music on Awake and, on click, sets the world entry
 * ID and creates the duplicate scenario. If a trusteeship is active, it enters that trusteeship's
 * world and opens the trusteeship window once the scenario is created.
 */
using UnityEngine;

public class BtEntryDuplicate : MonoBehaviour
{
    int flag;

	void Awake()
	{
		AudioMain.StopMusicAudio();
	}

	void Start()
	{
		flag = 0;
	}

	void Update()
	{
        // flag counts Update calls and stops at 3, so the check below runs only on the second
        // frame.
        if (flag > 2) return;

        flag++;

        if (flag != 2) return;

        if (DuplicateMessage.m_ReOpen)
        {
        }
    }

	void OnClick()
	{
        if(DuplicateData.mTrusteeship.mState != TrusteeshipState.NULL) {
            DuplicateWorldMap.entryIDTemp = DuplicateData.mTrusteeship.mWorldID;
        }

        // entryIDTemp holds the trusteeship world at this point if one is active, otherwise
        // whatever value it held before.
        DuplicateWorldMap.entryWorldSceneID = DuplicateWorldMap.entryIDTemp;

        DuplicateMessage.m_ReOpen = true;
        DuplicateScenario.Create(delegate(object go) {
            if(DuplicateData.mTrusteeship.mState != TrusteeshipState.NULL) {
                MasterWnd.Create("Duplicate/WndTrusteeship", null, null);
            }
        });
    }
}
