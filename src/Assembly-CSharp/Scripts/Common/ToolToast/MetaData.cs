/*
 * Reads values by key from a Java helper class, passing the default along so the Java side
 * supplies the fallback. Booleans cross as int: the default goes as 1 or 0, and any nonzero result
 * means true.
 */
using UnityEngine;

public static class MetaData
{
	const string CLASS_NAME = "com.calriren.game.util.MetaData";
	
	public static int getInt(string key, int defVal = 0)
	{
		int val = defVal;
		
		val = GameUtil.callApiReturn<int> (CLASS_NAME, "getInt", key, defVal);
		
		return val;
	}
	
	public static string getString(string key, string defVal = "")
	{
		string val = defVal;
		
		val = GameUtil.callApiReturn<string> (CLASS_NAME, "getString", key, defVal);
		
		return val;
	}
	
	public static bool getBoolean(string key, bool defVal = false)
	{
		bool val = defVal;
		
		int ivalue = GameUtil.callApiReturn<int>(CLASS_NAME, "getBoolean", key, defVal?1:0);
		val = (ivalue == 0) ? false : true;

		return val;
	}
	
	public static object getObj(string key)
	{
		object val = null;
		
		val = GameUtil.callApiReturn<object> (CLASS_NAME, "get", key);
		
		return val;
	}
}
