// Stand-in for Unity's Java bridge class com.unity3d.player.UnityPlayer: currentActivity is the
// Android activity stand-in, and UnitySendMessage delivers a native message to a GameObject on the
// next frame, as on the phone.
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static object currentActivity = new GameActivity();

		public static void UnitySendMessage(string objectName, string methodName, string arg)
		{
			EngineLoop.SendNativeMessage(objectName, methodName, arg);
		}
	}
}
