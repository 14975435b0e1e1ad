// Stand-in for the Unity engine (UnityEngine): the Android Java bridge. A Java class name resolves
// to the C# class of the same full name among the stand-ins (stubs/Java), and calls reach its
// members by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type type;
        internal readonly object instance;

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(type, instance, methodName, args));
        }

        static object Invoke(Type type, object target, string methodName, object[] args)
        {
            object[] plain = args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
            // Methods are found by name alone, so overloads are not told apart by argument types,
            // unlike Unity, which matches a JNI signature built from the arguments.
            MethodInfo method = type.GetMethod(methodName);
            if (method == null)
            {
                throw new MissingMethodException(type.FullName, methodName);
            }
            try
            {
                return method.Invoke(target, plain);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        internal static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            return (T)value;
        }

        internal object CallStaticMethod(string methodName, object[] args)
        {
            return Invoke(type, null, methodName, args);
        }

        /// <summary>
        /// Releases nothing in this stub, unlike Unity, where disposing frees the Java object's
        /// reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null)
        {
        }

        static Type Find(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className);
                if (type != null)
                {
                    return type;
                }
            }
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallStaticMethod(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(CallStaticMethod(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName).GetValue(null));
        }
    }
}
