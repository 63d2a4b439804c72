// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) as ShareAndroidClass calls it:
// no Java runs; each call prints. Results are plain values: an object result is a new AndroidJavaObject
// named after the call, a string the name of the member, other types their default.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        protected AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("[Android] new " + className + Args(args));
        }

        private static string Args(object[] args)
        {
            return "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
        }

        private T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject { className = className + "." + member };
            if (typeof(T) == typeof(string))
                return (T)(object)(className + "." + member);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + Args(args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + Args(args));
            return Result<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + Args(args));
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("[Android] " + className + "." + fieldName);
            return Result<T>(fieldName);
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
            Console.WriteLine("[Android] class " + className);
        }
    }
}
