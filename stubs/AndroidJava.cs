// Stand-in for Unity's bridge to the Android device (UnityEngine.AndroidJavaObject, AndroidJavaClass).
// Not Unity and not a device: no Java runs here.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new NotSupportedException("no Android device: " + className);
        }

        public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException(methodName); }

        public void Call(string methodName, params object[] args) { throw new NotSupportedException(methodName); }

        public T Get<T>(string fieldName) { throw new NotSupportedException(fieldName); }

        public T CallStatic<T>(string methodName, params object[] args) { throw new NotSupportedException(methodName); }

        public void CallStatic(string methodName, params object[] args) { throw new NotSupportedException(methodName); }

        public T GetStatic<T>(string fieldName) { throw new NotSupportedException(fieldName); }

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
