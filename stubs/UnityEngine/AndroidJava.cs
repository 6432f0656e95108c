// Stand-in for the Unity engine's Java bridge (AndroidJavaObject/AndroidJavaClass): every call goes to the phone stand-in (Phone).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { Phone.Call(className, methodName, args); }
        public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)Phone.GetStatic(className, fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
