/*
 * Both static methods have empty bodies, so calling them does nothing.
 */
using UnityEngine;

public class NativeApiAccesser : MonoBehaviour
{
	public static void GetAvatar(string s)
	{
	}

	public static void CallUnityPause(bool pause)
	{
	}
}
