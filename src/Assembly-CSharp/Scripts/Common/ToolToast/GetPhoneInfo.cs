/*
 * Gathers device and network details, mostly by calling static methods of one Java class through
 * GameUtil.callApiReturn, and the rest from Unity's Screen and SystemInfo. The starting values
 * assigned before each Java call are replaced by its result. GetPhoneOSInfo combines the Java OS
 * report with the Unity device ID into one JSON string.
 */
using UnityEngine;
using LitJson;
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;

public static class GetPhoneInfo
{
	const string CLASS_NAME = "com.calriren.game.util.GetDevInfo";
	
	public static string GetIMEI()
	{
		string IMEI = "platform error";
	
		IMEI = GameUtil.callApiReturn<string> (CLASS_NAME, "GetIMEI");
		
		return IMEI;	
	}
	
	public static string GetIMSI()
	{
		string IMSI = "platform error";
		
		IMSI = GameUtil.callApiReturn<string> (CLASS_NAME, "GetIMSI");
		
		return IMSI;	
	}
	
	public static string GetScreenResolution()
	{
		// Width and height joined by a colon, e.g. 1920:1080.
		return Screen.width.ToString() + ":" + Screen.height.ToString();	
	}
	
	public static string GetDeviceModel()
	{
		return SystemInfo.deviceModel;	
	}
	
	public static string GetSystemVersion()
	{
		return SystemInfo.operatingSystem;	
	}
	
	public static int GetRamSize()
	{		
		return SystemInfo.systemMemorySize;
	}
	
	public static bool IsConnected()
	{
		bool isConnected = true;
		
		isConnected = GameUtil.callApiReturn<bool> (CLASS_NAME, "IsConnected");

		return isConnected;
	}

	private static string GetMacAddress()
	{
		try
		{
			NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
			foreach(NetworkInterface adapter in interfaces)
			{
				// Picks the first interface that is up, has a non-empty hardware address and
				// supports multicast; any exception, or no match, gives the string NULL.
				if(adapter.OperationalStatus == OperationalStatus.Up 
				   && adapter.GetPhysicalAddress().ToString() != String.Empty 
				   && adapter.SupportsMulticast)
				{
					return adapter.GetPhysicalAddress().ToString();
				}
			}
		}
		catch{}
		return "NULL";
	}

	private static string GetAndroidWifiMacAddress()
	{
		string macAddr = "error";
		
		macAddr = GameUtil.callApiReturn<string> (CLASS_NAME, "GetMacAddress");
		
		return macAddr;	 
	}
	
	public static string GetAndroidDeviceId()
	{
		string devId = "error";
		
		devId = GameUtil.callApiReturn<string> (CLASS_NAME, "GetDeviceId");
		
		return devId;
	}

	private static string GetAndroidPhoneNumber()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        // "phone" is Android's telephony service name, and getLine1Number is called on the object
        // it returns.
        AndroidJavaObject jo = currentActivity.Call<AndroidJavaObject>("getSystemService", new object[] { "phone" });
        return jo.Call<string>("getLine1Number");
    }

    public static string GetUniqueID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
	
	public static int GetVandorID()
	{
		return (int)VersionDefine.m_vandorID;
	}

	public static string PublicGetMacAddress()
	{
		// Uses the Java lookup, not the NetworkInterface scan in GetMacAddress.
		return GetAndroidWifiMacAddress();
	}
	
	public static string PublicGetPhoneNumber()
    {
		return GetAndroidPhoneNumber(); 
	}
	
	public static bool IsWifiConnected()
	{
		bool bWifi = false;
		
		bWifi = GameUtil.callApiReturn<bool> (CLASS_NAME, "IsWifiConnected");
		
		return bWifi;
	}
	
	public static int GetNetworkType()
	{
		// 255 is returned whenever Wi-Fi is connected; only otherwise is the Java network type
		// asked for.
		int type = 255;
		if (!IsWifiConnected()) {
			type = GameUtil.callApiReturn<int> (CLASS_NAME, "GetNetworkType");
		}
		
		return type;
	}
	
	public static int GetStorageSpace(string path)
	{
		int val = int.MaxValue;
		
		val = GameUtil.callApiReturn<int> (CLASS_NAME, "GetSDSpace", path);
		
		return val;
	}
	
	public static string GetPhoneOSInfo()
	{
		// The Java string is parsed first, so the result looks like {DEVID: id, INFO: {...}} with
		// INFO as nested JSON rather than an escaped string.
		JsonData osInfoJson = JsonMapper.ToObject(GameUtil.callApiReturn<string> (CLASS_NAME, "GetOSInfo"));
		
		JsonData jobj = new JsonData();
		jobj["DEVID"] = SystemInfo.deviceUniqueIdentifier;
		jobj["INFO"] = osInfoJson;
		
		return jobj.ToJson();
	}
}
