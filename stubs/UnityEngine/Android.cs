// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): there is no
// device, so it records every call it gets and answers default values unless a test has set an answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every call the bridge got, oldest first: Java class, method (or static field, or "new"), arguments.</summary>
        public static readonly List<(string className, string method, object[] args)> calls = new List<(string, string, object[])>();
        /// <summary>Answers a test sets, by method or field name; anything else answers default(T) (false, 0, null).</summary>
        public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

        public readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className) => Record("new", args);
        private protected AndroidJavaObject(string className) => this.className = className;

        T Record<T>(string method, object[] args)
        {
            calls.Add((className, method, args ?? new object[0]));
            return answers.TryGetValue(method, out var a) ? (T)a : default;
        }
        void Record(string method, object[] args) => Record<object>(method, args);

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Record<T>(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Record<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Record<T>(fieldName, null);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>A C# object that Java code calls back through the interface it implements.</summary>
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) => this.javaInterface = new AndroidJavaClass(javaInterface);

        /// <summary>Java calling back: runs this proxy's method of that name that takes as many arguments.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, params object[] args)
        {
            var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new MissingMethodException(javaInterface.className, methodName);
            return m.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
