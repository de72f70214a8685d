/*
 * Calls static methods of a named Java class, always passing the current Unity activity as the
 * first argument ahead of args, so the Java method's first parameter must accept it. The using
 * blocks release each JNI reference on exit, and callApiReturn converts the Java result to T.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameUtil
{
	public static void callApi(string className, string method, params object[] args)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				using (AndroidJavaClass clazz = new AndroidJavaClass(className))
				{
					List<object> param = new List<object>();
					param.Add(jo);
					
					foreach (object obj in args)
					{
						param.Add(obj);
					}
					
					clazz.CallStatic(method, param.ToArray());
				}
			}
		}
	}
	
	public static T callApiReturn<T>(string className, string method, params object[] args)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				using (AndroidJavaClass clazz = new AndroidJavaClass(className))
				{
					List<object> param = new List<object>();
					param.Add(jo);
					
					foreach (object obj in args)
					{
						param.Add(obj);
					}

					return clazz.CallStatic<T>(method, param.ToArray());
				}
			}
		}
	}
}
