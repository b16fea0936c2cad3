// Stand-in for the engine's (UnityEngine) bridge to Java: AndroidJavaClass and AndroidJavaObject route by
// the Java class name to the C# stand-ins in stubs/Android.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception { public AndroidJavaException(string m, Exception inner) : base(m, inner) { } }

    public class AndroidJavaObject : IDisposable
    {
        internal object target;
        internal Type type;
        public AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }
        protected AndroidJavaObject() { }

        static object Wrap(object v, Type want)
        {
            if (v == null) return null;
            if (want == typeof(AndroidJavaObject)) return v as AndroidJavaObject ?? new AndroidJavaObject(v);
            if (want == typeof(AndroidJavaObject[])) return ((Array)v).Cast<object>().Select(o => new AndroidJavaObject(o)).ToArray();
            return v;
        }
        static object Unwrap(object a) { var j = a as AndroidJavaObject; return j != null ? j.target : a; }

        object Run(string name, bool isStatic, object[] args)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // Picks the first public method with this name and argument count, ignoring argument
            // types, whereas Unity resolves a Java method by a signature built from those types.
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name, null);
            try { return m.Invoke(isStatic ? null : target, args.Select(Unwrap).ToArray()); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message, e.InnerException); }
        }

        public void Call(string name, params object[] args) { Run(name, false, args); }
        public T Call<T>(string name, params object[] args) { return (T)Wrap(Run(name, false, args), typeof(T)); }
        public T CallStatic<T>(string name, params object[] args) { return (T)Wrap(Run(name, true, args), typeof(T)); }
        public T GetStatic<T>(string name)
        {
            var f = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            object v = f != null ? f.GetValue(null) : type.GetProperty(name, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return (T)Wrap(v, typeof(T));
        }
        /// <summary>
        /// Empty here, while Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = Engine.FindType(className);
            if (type == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className, null);
        }
    }
}
