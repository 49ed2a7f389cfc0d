// Stand-in for Unity's Java bridge: instead of a Java object it wraps a .NET object (the Android
// activity stand-in) and calls its public methods by name through reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly object target;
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

		object Invoke(string methodName, object[] args)
		{
			foreach (MethodInfo m in type.GetMethods())
			{
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
					return m.Invoke(target, args);
			}
			throw new MissingMethodException(type.FullName, methodName);
		}

		// An object read from Java comes back wrapped, as Unity does; numbers and bools as they are.
		protected static T Convert<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
			return (T)value;
		}
	}
}
