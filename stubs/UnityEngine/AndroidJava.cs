// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass with no Java behind them: calls do nothing and give plain values (null, 0, false), so no SDK signs in and no payment is made; the host may answer a method of the app's own Java part (its package info, manifest meta-data, a channel's sign-in refused).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, Func<object[], object>> s_Answers = new Dictionary<string, Func<object[], object>>();
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        // 启动程序 (或测试) 为 className 的静态方法登记回答
        public static void Answer(string className, string methodName, Func<object[], object> answer)
        {
            s_Answers[className + "." + methodName] = answer;
        }

        public void Call(string methodName, params object[] args)
        {
            Func<object[], object> answer;
            if (s_Answers.TryGetValue(m_ClassName + "." + methodName, out answer))
                answer(args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Plain<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Func<object[], object> answer;
            if (s_Answers.TryGetValue(m_ClassName + "." + methodName, out answer))
                return (T)answer(args);
            return Plain<T>();
        }

        // 静态字段的 Java 对象 (如 UnityPlayer.currentActivity) 以 "类名.字段名" 为类名, 启动程序可回答它的方法
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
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
