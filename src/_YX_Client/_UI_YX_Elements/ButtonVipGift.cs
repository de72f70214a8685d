using UnityEngine;

public class ButtonVipGift : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick()
	{
		if ( VIPData.GetGiftID() != 0 )
		{
			VIPNetMsg.SendVIPGiftRequest();
		}
		else
		{
			Toast.Show("没有VIP礼包！", null, "DynamicPrefabs/UIToast/Toast");
		}
	}
}
