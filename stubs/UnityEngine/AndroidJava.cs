// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass with no Java behind them: calls do nothing and give plain values (null, 0, false), so no SDK signs in and no payment is made.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Plain<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Plain<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Plain<T>();
        }

        // Java 对象 (如 currentActivity) 是一个同样什么也不做的对象, 其余为默认值
        private static T Plain<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
