// Stand-in for UnityEngine's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no Java
// side, so each call prints what it was asked to do.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string javaName;
        internal AndroidJavaObject(string name) { javaName = name; }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
            return default;
        }

        public T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + fieldName) : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
