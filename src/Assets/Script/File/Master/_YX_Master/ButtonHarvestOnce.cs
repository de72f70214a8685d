using UnityEngine;

public class ButtonHarvestOnce : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnClick()
	{
		// Only players allowed one-key harvest send the request; others get a toast.
		if( VIPData.GetCanOneKeyHarvest() == true )
		{
			VIPNetMsg.SendHarvestOnceRequest();
		}
		else
		{
			Toast.Show("VIP 才能使用此功能!", null, "DynamicPrefabs/UIToast/Toast");	
		}
	}
}
