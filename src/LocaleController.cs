using UnityEngine;
using System.Diagnostics;
 
/// <summary>
/// Holds a shared tracker used only to read the device locale.
/// </summary>
public class LocaleController : MonoBehaviour
{
	private static GANTracker Locale;
	
	void Start()
	{
		UnityEngine.Debug.Log("locale start");
		Locale = new GANTracker();
		
		string locale = Locale.getLocale();
	}
	
	/// <summary>
	/// Needs Start to have created the tracker.
	/// </summary>
	public static string CurrentLocale() {
		if(GameData.IsDevAndroid()) {
			return Locale.getLocale();
		} else {
			return string.Empty;
		}
	}
}
