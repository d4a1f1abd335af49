/*
 * Drives a full-screen overlay whose alpha is tweened with iTween. At that same alpha it draws a
 * loading texture at the bottom-right and, when loaded, a help texture in the center. FadeIn first
 * loads a randomly chosen help texture, then tweens alpha to 1; FadeOut tweens it to 0. When a
 * tween ends, iTween calls FadeInEnd or FadeOutEnd by name, and that method fires the matching end
 * event; the fade-out end also drops the help texture.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour 
{
	private const sbyte HelpMaxIdx = 7;
	
	public Texture loadingTexture;
	public float   time = 3.0f;
	public string  textureSize = "_320";
	/// <summary>
	/// Set in Awake; with several Fade objects, the last one to wake is the one returned.
	/// </summary>
	private static Fade mInstance;
	EventFadeInEnd mEventFadeInEnd;
	EventFadeOutEnd mEventFadeOutEnd;
	Texture2D mHelpTexture;
	
	public static Fade Instance
	{
		get { return mInstance; }
	}
	
	void Awake()
	{
		mInstance = this;
		guiTexture.pixelInset = new Rect( 0, 0, Screen.width, Screen.height );
		// Created once and reused for every trigger.
		mEventFadeInEnd  = new EventFadeInEnd();
		mEventFadeOutEnd = new EventFadeOutEnd();
	}
	
	void OnGUI()
	{
		// ローディングテキスト描画
		if( loadingTexture == null )
		{
			return;
		}
		
		Rect rect = new Rect( Screen.width - loadingTexture.width, Screen.height-loadingTexture.height,
							 loadingTexture.width, loadingTexture.height );
		
		// 文字のみフェードしないようアルファ反映
		GUI.color = new Color( Color.white.r, Color.white.g, Color.white.b, guiTexture.color.a );
		GUI.DrawTexture( rect, loadingTexture );
		
		if( mHelpTexture != null )
		{
			float x = Screen.width*0.5f - mHelpTexture.width *0.5f;
			float y = Screen.height*0.5f - mHelpTexture.height *0.5f;
			rect = new Rect( x, y, mHelpTexture.width, mHelpTexture.height );
			GUI.DrawTexture( rect, mHelpTexture );
		}
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// フェードイン処理
	/// </summary>
	/// <param name="time">フェード時間</param>
	public void FadeIn( float time )
	{
		// テクスチャ読込
		LoadHelp();
		FadeStart( "FadeInEnd", 1.0f, time );
	}
	
	/// <summary>
	/// フェードアウト処理
	/// </summary>
	/// <param name="time">フェード時間</param>
	public void FadeOut( float time )
	{
		FadeStart( "FadeOutEnd", 0.0f, time );
	}
	
	public void FadeStart( string onComplete, float alpha, float time )
	{
		// The onComplete string is sent as a method name to this object when the tween ends, so it
		// must match FadeInEnd or FadeOutEnd.
		Hashtable hash = iTween.Hash( "alpha", alpha, "time", time, "oncomplete", onComplete );
		iTween.FadeTo( gameObject, hash );
	}
	
	void FadeInEnd()
	{
		EventManager.Instance.TriggerEvent( mEventFadeInEnd );
	}
	
	void FadeOutEnd()
	{
		EventManager.Instance.TriggerEvent( mEventFadeOutEnd );
		// テクスチャ破棄
		mHelpTexture = null;
		System.GC.Collect();
	}
	
	/// <summary>
	/// ヘルプテクスチャ読込
	/// </summary>
	private void LoadHelp()
	{
		if( Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer )
		{
			string lang = GameData.GetLangauge();
			string path = null;
			
			if( !GameData.IsDownloadResourceUse() )
			{
				// Random.Range(0, 7) yields 0 to 6, so the index is 01 to 07; a draw of 3 with the
				// default size gives help_operation_04_320.
				path = "Texture/help_operation_" + string.Format( "{0:D2}", Random.Range(0, HelpMaxIdx)+1 ) + textureSize;
				mHelpTexture = (Texture2D)Resources.Load( path, typeof(Texture2D) );
			}
			else
			{
				path = "help_operation_" + string.Format( "{0:D2}", Random.Range(0, HelpMaxIdx)+1 ) + textureSize;
				mHelpTexture = (Texture2D)GameData.DownloadBundle.Load( path, typeof( Texture2D ) );
			}
		}
		else
		{
			string path = "Texture/help_operation_" + string.Format( "{0:D2}", Random.Range(0, HelpMaxIdx)+1 ) + textureSize;
			mHelpTexture = (Texture2D)Resources.Load( path, typeof(Texture2D) );
		}
	}
}
