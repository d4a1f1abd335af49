/*
 * Starts the platform services when the component starts. It creates the analytics tracker, and
 * unless the locale is "CN" it also creates the score and dashboard facade, initializing it
 * outside the editor. The static helpers post scores, open the dashboard, check login and send
 * analytics events through these static fields, so they depend on Start having run first. Nickname
 * and locale lookups rest on GameData's language code and on IsDevAndroid. The three event classes
 * at the end each expose one shared EventType, named "activated", "interrupted" or
 * "avatar_loaded".
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
 
public class JalsatoController : MonoBehaviour
{
	public string appName;
	public string key;
	public string secret;
	public string appId;
	
	private static OpenFeintFacade openFeint;
	private static GANTracker ganTracker;
	private static string dialogObjectName;
	private static string dialogCallbackName;
	
	private EventActivated mEventActivated;
	private EventInterrupted mEventInterrupted;
	private EventAvatarLoaded mEventAvatarLoaded;
	private bool mAvatarRequested;
	
	void Start()
	{
		mEventActivated = new EventActivated();
		mEventInterrupted = new EventInterrupted();
		mEventAvatarLoaded = new EventAvatarLoaded();
		mAvatarRequested = false;
		
		// GameData.isActivated stays false until some controller starts.
		GameData.isActivated = true;
		
		ganTracker = new GANTracker();
		ganTracker.Init();
		
		string locale = ganTracker.getLocale();
		
		// Returning here leaves openFeint null, which makes IsEnabled false on Android; PostScore
		// and OpenDashboard check the locale themselves before using it.
		if( "CN" == GameData.GetLocale() ) return;
			
		openFeint = new OpenFeintFacade();
		// Initialization happens outside the editor, and only when the facade reports neither a
		// logged-in user nor a prior initialization.
		if(!Application.isEditor && !openFeint.isUserLoggedIn() && !openFeint.isInitialized() )
		{
			openFeint.Init(appName, key, secret, appId, (int)DeviceCapabilities.InAppStore);		
		}
	}
	
	/// <summary>
	/// On Android, gives false before Start or under locale "CN", and otherwise the login state; on
	/// every other platform it gives true.
	/// </summary>
	public static bool IsEnabled(){
		if( Application.platform == RuntimePlatform.Android )
		{
			if( openFeint == null )
			{
				return false;
			}
			
			if( "CN" == GameData.GetLocale() ) return false;
			
			return openFeint.isUserLoggedIn();
		}
		return true;
	}
	
	/// <summary>
	/// The name follows GetLangauge's code; "ko", "po", "sp" and any unlisted code fall back to
	/// "PLAYER".
	/// </summary>
	public static string GetNickname(){

		string msg = "null";
		
		string lang = GameData.GetLangauge();
		if( lang == "en" ){
			msg = "PLAYER";
		}else if( lang == "ch" ){
			msg = "玩家";
		}else if( lang == "fr" ){
			msg = "Joueur";
		}else if( lang == "ge" ){
			msg = "Spieler";
		}else if( lang == "it" ){
			msg = "Giocatore";
		}else if( lang == "ko" ){
			msg = "PLAYER";
		}else if( lang == "po" ){
			msg = "PLAYER";
		}else if( lang == "sp" ){
			msg = "PLAYER";
		}else if( lang == "tw" ){
			msg = "玩家";
		} else {
			msg = "PLAYER";
		}
		
		UnityEngine.Debug.Log( "Nickname = " + msg );
		
		return msg;
	}	
		
	public static string GetApplicationFullName(){
		return "FullName is Billiards";
	}
	
	public static string GetApplicationURL(){
		return "NotSDK";
	}
	
	public static bool GetCanPlaySound(){
		return true;
	}
	
	public static void CreateNotificationView(){}	
	
	public static void CloseNotificationView(){}
	/// <summary>
	/// The score is logged first, then submitted unless the locale is "CN".
	/// </summary>
	public static void PostScore(int score){
		UnityEngine.Debug.Log( "postScore = " + score );
		if( "CN" == GameData.GetLocale() ) return;
		
		openFeint.SubmitScore("YOUR_LEADERBOARD_ID", score); 
    }
    /// <summary>
    /// CallRankingDialog reads these names later, when the dialog answers.
    /// </summary>
    public static void SetDialogCallback( string objectName, string callbackName ){
		dialogObjectName = objectName;
		dialogCallbackName = callbackName;
	}
	
	public static void Dialog( string action, Hashtable param ){}
	
	/// <summary>
	/// When the platform's dialog closes, its answer goes to the method named by
	/// SetDialogCallback on the object of that name.
	/// </summary>
	public static void CallRankingDialog( int score, bool ranking ){
		RankingDialog.Open( score, ranking, answer => GameObject.Find( dialogObjectName ).SendMessage( dialogCallbackName, answer ) );
	}
	
	public static void OpenDashboard()
	{
		if( "CN" == GameData.GetLocale() ) return;
		openFeint.OpenDashboard();
	}

	public static void SwitchGameFeed() {}

	void CallbackApplicationEvent(Hashtable msg){}
	
	void CallbackOpenURL(Hashtable msg){
		UnityEngine.Debug.Log("HandleOpenURL:url = " + msg["url"]);
	}
	
	void CallbackGetAvatar(Hashtable msg){}
	void RequestAvatar(){}
	
	
	/// <summary>
	/// Returns true on every platform, so trackEvent, trackPageview and CurrentLocale always go
	/// through ganTracker, and GameData.IsDevAndroid follows the same value.
	/// </summary>
	public static bool IsDevAndroid()
	{
		return true;// 開発はAndroid
	}
	
	/// <summary>
	/// val reaches only the native binding path; the tracker call takes the three strings.
	/// </summary>
	public static void trackEvent(string s1, string s2, string s3, int val) {
		if(IsDevAndroid()) {
			ganTracker.trackEvent(s1, s2, s3);
		} else {
			Binding.GANTracker_trackEvent(s1, s2, s3, val);			
		}
	}
	
	public static void trackPageview(string s) {
		if(IsDevAndroid()) {
			ganTracker.trackPageview(s);
		} else {
			Binding.GANTracker_trackPageview(s);		
		}
	}
	
	public static string CurrentLocale() {
		if(IsDevAndroid()) {
			return ganTracker.getLocale();
		} 
		else 
		{
			return string.Empty;
		}
	}
}

/// <summary>
/// Each event class keeps one static EventType, so every instance of a class reports the same
/// object.
/// </summary>
public class EventActivated : BaseEventData
{
	public static EventType eventType = new EventType( "activated" );
	public override EventType GetEventType()
	{
		return eventType;
	}
}
public class EventInterrupted : BaseEventData
{
	public static EventType eventType = new EventType( "interrupted" );
	public override EventType GetEventType()
	{
		return eventType;
	}
}
public class EventAvatarLoaded : BaseEventData
{
	public static EventType eventType = new EventType( "avatar_loaded" );
	public override EventType GetEventType()
	{
		return eventType;
	}
}
