// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass. This is not Android and there is
// no Java VM, so, as Unity off Android, making one fails with an exception.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new InvalidOperationException("No Java VM: cannot create " + className + " outside Android.");
        }

        public void Call(string methodName, params object[] args) => throw NoVm();
        public T Call<T>(string methodName, params object[] args) => throw NoVm();
        public T CallStatic<T>(string methodName, params object[] args) => throw NoVm();
        public T GetStatic<T>(string fieldName) => throw NoVm();
        public void Dispose() { }

        static Exception NoVm() => new InvalidOperationException("No Java VM outside Android.");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
