/*
 * Schedules and cancels notifications by id through Java static calls. Text and time are wrapped
 * as java.lang.String objects while id and interval go as ints, in the order the Java signatures
 * take; the time is sent as year-month-day hour:minute:second text with no time zone. Unregist
 * needs the same id used to register.
 */
using UnityEngine;

public static class OneNotification
{
	const string CLASS_NAME = "com.calriren.game.util.OneNotificationManager";
	
	public static void RegistOnce(int id, System.DateTime time, string ticker, string content)
	{
		Debug.Log(string.Format("Reg Once: {0:u}", time));
		
		AndroidJavaObject param1	= new AndroidJavaObject("java.lang.String", time.ToString("yyyy-MM-dd HH:mm:ss"));
		AndroidJavaObject param2	= new AndroidJavaObject("java.lang.String", ticker);
		AndroidJavaObject param3	= new AndroidJavaObject("java.lang.String", content);

		GameUtil.callApi(CLASS_NAME, "RegistOnceNotification", id, param1, param2, param3);
	}
	
	public static void RegistRepeat(int id, System.DateTime time, int interval, string ticker, string content)
	{
		Debug.Log(string.Format("Reg Repeat: {0:u}", time));
		
		AndroidJavaObject param1	= new AndroidJavaObject("java.lang.String", time.ToString("yyyy-MM-dd HH:mm:ss"));
		AndroidJavaObject param2	= new AndroidJavaObject("java.lang.String", ticker);
		AndroidJavaObject param3	= new AndroidJavaObject("java.lang.String", content);
		
		GameUtil.callApi(CLASS_NAME, "RegistRepeatNotification", id, param1, interval, param2, param3);
	}

	public static void Unregist(int id)
	{
		Debug.Log(string.Format("Unreg: {0}", id));
		
		GameUtil.callApi(CLASS_NAME, "UnregistNatification", id);
	}
}
