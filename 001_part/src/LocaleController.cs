using UnityEngine;
using System.Diagnostics;
 
/// <summary>
/// Holds a shared tracker used only to read the device locale.
/// </summary>
public class LocaleController : MonoBehaviour
{
	private static GANTracker Locale;
	
	void Strat()
	{
		UnityEngine.Debug.Log("locale start");
		Locale = new GANTracker();
		
		string locale = Locale.getLocale();
	}
	
	/// <summary>
	/// Locale is created only by Strat, which Unity does not call as Start, so this depends on the
	/// tracker being assigned some other way.
	/// </summary>
	public static string CurrentLocale() {
		if(GameData.IsDevAndroid()) {
			string locale = Locale.getLocale();
			return locale; 
		} else {
			return string.Empty;
		}
	}
}
