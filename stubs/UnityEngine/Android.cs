// Stand-in for the Android device as Unity's Java bridge reaches it (AndroidJavaObject and
// AndroidJavaClass): each Java object is a bag of named values, read as fields or as the results
// of argument-less calls, which the host or a test sets. The one class the game reaches,
// com.unity3d.player.UnityPlayer, holds the activity (window focus) with its resources'
// configuration (navigationHidden: 1 keypad open, 2 closed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal Dictionary<string, object> m_values = new Dictionary<string, object>();

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)m_values[methodName];
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return (FieldType)m_values[fieldName];
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            m_values[fieldName] = val;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)m_values[fieldName];
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private static Dictionary<string, Dictionary<string, object>> s_statics;

        public AndroidJavaClass(string className)
        {
            if (!s_statics.TryGetValue(className, out m_values))
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        static AndroidJavaClass()
        {
            Reset();
        }

        internal static void Reset()
        {
            AndroidJavaObject configuration = new AndroidJavaObject();
            configuration.Set("navigationHidden", 2);
            AndroidJavaObject resources = new AndroidJavaObject();
            resources.Set("getConfiguration", configuration);
            AndroidJavaObject activity = new AndroidJavaObject();
            activity.Set("hasWindowFocus", true);
            activity.Set("getResources", resources);
            s_statics = new Dictionary<string, Dictionary<string, object>>();
            s_statics["com.unity3d.player.UnityPlayer"] = new Dictionary<string, object> { { "currentActivity", activity } };
        }
    }
}
