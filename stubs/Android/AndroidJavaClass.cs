// Stand-in for Unity's Java bridge: a Java class name resolves to the .NET type of the same full
// name (e.g. com.unity3d.player.UnityPlayer), whose public statics are read by name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null)
		{
			// The assemblies loaded beside this one, so a copy of the game loaded on its own finds its own activity.
			foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(AndroidJavaClass).Assembly).Assemblies)
			{
				type = a.GetType(className);
				if (type != null) return;
			}
			throw new TypeLoadException("No stand-in for Java class " + className);
		}

		public T GetStatic<T>(string fieldName)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
			FieldInfo f = type.GetField(fieldName, flags);
			if (f != null) return Convert<T>(f.GetValue(null));
			PropertyInfo p = type.GetProperty(fieldName, flags);
			if (p != null) return Convert<T>(p.GetValue(null));
			throw new MissingFieldException(type.FullName, fieldName);
		}
	}
}
