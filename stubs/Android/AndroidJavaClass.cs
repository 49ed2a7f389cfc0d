// Stand-in for Unity's Java bridge: a Java class name resolves to the .NET type of the same full
// name (e.g. com.unity3d.player.UnityPlayer), whose public statics are read by name.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		// The stand-in classes live beside this one, so a copy of the game loaded on its own finds its own activity.
		public AndroidJavaClass(string className) : base(null)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
		}

		public T GetStatic<T>(string fieldName)
		{
			return Convert<T>(type.GetField(fieldName).GetValue(null));
		}
	}
}
