/*
 * Reads the phone's IMEI and IMSI once at Start and draws both as labels in OnGUI.
 */
using UnityEngine;
public class TestPhoneInfo : MonoBehaviour{
	string szIMEI;
	string szIMSI;
	void Start (){
		szIMEI = GetPhoneInfo.GetIMEI();
		szIMSI = GetPhoneInfo.GetIMSI();
	}
	void OnGUI (){
		GUILayout.Label(szIMEI);
		GUILayout.Label(szIMSI);
	}	
}
