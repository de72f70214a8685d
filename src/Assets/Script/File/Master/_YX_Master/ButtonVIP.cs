using UnityEngine;

public class ButtonVIP : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnClick()
	{
		// VIPs open VIPTimePanel; everyone else the purchase panel.
		if( VIPData.IsVIP() == true )
		{
			VIPTimePanel.Create();
		}
		else// IS NOT VIP
		{
			Debug.Log( "NOT VIP");
			VIPBuyPanel.Open();
		}
	}
}
