/*
 * Reads values by key from a Java helper class and treats 0, null or empty, and false as missing,
 * substituting the default. So a stored 0 with defVal 5 returns 5, and getBoolean returns true if
 * either the stored value or defVal is.
 */
using UnityEngine;

public class ResData {
	const string CLASS_NAME = "com.calriren.game.util.ResData";
	
	public static int getInt(string key, int defVal = 0)
	{
		int val = 0;
		
		val = GameUtil.callApiReturn<int> (CLASS_NAME, "getInteger", key);
		if (val == 0)
		{
			val = defVal;
		}
		return val;
	}
	
	public static string getString(string key, string defVal = "")
	{
		string val = string.Empty;
		
		val = GameUtil.callApiReturn<string> (CLASS_NAME, "getString", key);
		if (string.IsNullOrEmpty(val))
		{
			val = defVal;
		}
		
		return val;		
	}
	
	public static bool getBoolean(string key, bool defVal = false)
	{
		bool val = false;
		
		val = GameUtil.callApiReturn<bool>(CLASS_NAME, "getBoolean", key);

		if (!val)
		{
			val = defVal;
		}

		return val;
	}
}
