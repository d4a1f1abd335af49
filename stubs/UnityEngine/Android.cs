// Stand-in for the game engine's bridges to the device: AndroidJavaClass and AndroidJavaObject
// (here they reach the game's Java plugin only through the host: GetStatic returns what the host
// set in Engine.javaStatics, CallStatic is recorded in Engine.javaCalls) and iPhoneSettings.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		string mClassName;

		public AndroidJavaClass(string className)
		{
			mClassName = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			object value;
			return Engine.javaStatics.TryGetValue(mClassName + "." + fieldName, out value) ? (T)value : default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Engine.javaCalls.Add(mClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public enum iPhoneGeneration
	{
		Unknown,
		iPhone,
		iPhone3G,
		iPhone3GS,
		iPodTouch1Gen,
		iPodTouch2Gen,
		iPodTouch3Gen,
		iPhone4,
	}

	public static class iPhoneSettings
	{
		public static string model = "iPhone";
		public static iPhoneGeneration generation = iPhoneGeneration.iPhone4;
	}
}
