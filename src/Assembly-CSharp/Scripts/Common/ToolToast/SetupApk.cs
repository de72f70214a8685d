/*
 * Passes an install path to a Java helper as a java.lang.String, and returns the helper's app-info
 * string unchanged.
 */
using UnityEngine;

public static class SetupApk
{
	const string CLASS_NAME = "com.calriren.game.util.SetupApk";

	public static void Install(string path)
	{
		Debug.Log(string.Format("Install: {0}", path));
		AndroidJavaObject param1	= new AndroidJavaObject("java.lang.String", path);
		
		GameUtil.callApi(CLASS_NAME, "Install", param1);
	}
	
	public static string GetAppInfo() {
		return GameUtil.callApiReturn<string>(CLASS_NAME, "getAppInfo");
	}
}
