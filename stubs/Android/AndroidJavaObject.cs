// Stand-in for Unity's Java bridge: instead of a Java object it wraps a .NET object (the Android
// activity stand-in) and calls its public methods by name through reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected object target;
		protected Type type;

		internal AndroidJavaObject(object target)
		{
			this.target = target;
			type = target == null ? null : target.GetType();
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(Invoke(methodName, args));
		}

		protected object Invoke(string methodName, object[] args)
		{
			if (args == null) args = new object[0];
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
					return m.Invoke(m.IsStatic ? null : target, args);
			}
			throw new MissingMethodException(type.FullName, methodName);
		}

		protected static T Convert<T>(object value)
		{
			if (value is T) return (T)value;
			if (typeof(T) == typeof(AndroidJavaObject) && value != null) return (T)(object)new AndroidJavaObject(value);
			if (value == null) return default(T);
			return (T)System.Convert.ChangeType(value, typeof(T));
		}
	}
}
