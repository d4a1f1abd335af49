/*
 * Keeps the game's shared static state and helpers: registered ball transforms with per-ball
 * preview flags and queues, download status flags, screen-size variables, and language and
 * texture-size choices. SceneChange builds a scene name from a SceneType, a resolution suffix and,
 * off iPhone, "Android". Along the way it updates the base and use screen sizes that
 * ScreenToCameraPoint reads later, clears EventManager and loads the level. Awake publishes the
 * component as Instance, which gives access to the instance methods: name display, one-shot sounds
 * and localized materials. SetLocalizeMaterial and SetCommonTexture pull textures by name from
 * DownloadBundle, so the bundle has to be assigned before either is called with downloaded
 * resources enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

public class GameData : MonoBehaviour
{
	public GameObject OneShot;
	
	public GameObject NameDisp00;
	public GameObject NameDisp01;
	public GameObject NameDisp02;
	public GameObject NameDisp03;
	public GameObject NameDisp04;
	public GameObject NameDisp05;
	public GameObject NameDisp06;
	public GameObject NameDisp07;
	
	/// <summary>
	/// Sizes every per-ball array, so valid ball indices run from 0 to 15.
	/// </summary>
	public const int MaxBallNum = 16;
	
	public static bool isActivated = false;
	public static bool isNineball = true;
	public static Texture2D avatarTexture;
	
	public static SceneType nextSceneType;

	public static bool bBGM_SW = false;
	public short sPlayNumSE = 0;
	public short sHitNumSE = 0;
	public static short sBreakShotSE = 0;
	
	/// <summary>
	/// The "base" pair is the layout resolution (320, 480 or 640 wide) and the "use" pair follows
	/// the real screen; SceneChange rewrites both, and ScreenToCameraPoint reads the base pair and
	/// rootY.
	/// </summary>
	public static int baseScreenWidth = 320;
	public static int baseScreenHeight = 480;
	public static int useScreenWidth = 320;
	public static int useScreenHeight = 480;	
	public static float rootY = 0.0f;
	
	public int previewCameraIdx = 0;
	public const int PreviewBackupNum = 5;
	private static Transform[] mBallTransform = new Transform[MaxBallNum];
	/// <summary>
	/// Only the arrays are created here; each queue slot starts out null.
	/// </summary>
	public static Queue<Vector3>[] mBallPositionQueue = new Queue<Vector3>[MaxBallNum]; 
	public static Queue<Quaternion>[] mBallRotationQueue = new Queue<Quaternion>[MaxBallNum];
	/// <summary>
	/// StartPreparePreview sets every flag to false, and GetJoinPreviewBallCount counts the flags
	/// that are true.
	/// </summary>
	public static bool[] mBallIsAlive = new bool[MaxBallNum];
	private static AssetBundle mDownloadBundle = null;
	public static AssetBundle DownloadBundle {
		get {
			return mDownloadBundle;
		}
		set {
			mDownloadBundle = value;
		}
	}
	/// <summary>
	/// When downloadIsFailed is set, GetLangauge reports "en" whatever the device language is.
	/// </summary>
	public static DownloadState downloadState = DownloadState.None;
	public static int downloadBarCnt = 0;
	public static int downloadCashStart = 0;
	public static int downloadCashEnd = -1;
	public static bool downloadIsDone = false;
	public static bool downloadIsFailed = false;
	public static int downloadTime = 0;
	public const int MaxLoadMaterial = 15;
	/// <summary>
	/// When set, IsDownloadResourceUse returns false, so SetLocalizeMaterial leaves the bundle
	/// textures alone.
	/// </summary>
	public static bool downloadResourceError = false;
	
	
	public const int MaxLangauge = 7;
	
	/// <summary>
	/// vNameDisp_Open sets both of these, and vNameDisp_Close clears only the flag.
	/// </summary>
	public static Camera Name_TargetCamera;
	public static bool bName_DispFlag = false;
	
	public Material matTitle320;
	public Material matTitle480;
	public Material matTitle640;
	
	public Material matOption320;
	public Material matOption480;
	public Material matOption640;
	
	public static bool bGameFeed = false;
	public static bool bDashBoard = false;
	/// <summary>
	/// Defaults to "en" until SetBundleLangauge replaces it.
	/// </summary>
	public static string bundleLang = "en";
	
	/// <summary>
	/// Only negative indices are screened and return null; idx must also be below MaxBallNum, or
	/// the array access throws.
	/// </summary>
	public static Transform GetBallTransform(int idx) {
		if(idx < 0) {
			return null;
		}			
		return mBallTransform[idx];	
	}
	
	public static void SetBallTransform(int idx, Transform transform) {
		if(idx < 0) {
			return;
		}	
		Debug.Log("set ball[" + idx + "] transform" + transform);
		mBallTransform[idx] = transform;
	}	
	/// <summary>
	/// The alive flag is cleared in every slot; only slots holding a transform that has a
	/// BallScript also get that script's StartPreparePreview.
	/// </summary>
	public static void StartPreparePreview() {
		for(int i = 0; i < mBallTransform.Length; i++) {
			mBallIsAlive[i] = false;
			if(mBallTransform[i] != null) {
				BallScript script = mBallTransform[i].GetComponent<BallScript>();
				if(script != null) {
					script.StartPreparePreview();
				}
			}
		}
	}
	
	/// <summary>
	/// Counts the slots whose alive flag is true, so right after StartPreparePreview the result is
	/// 0.
	/// </summary>
	public static int GetJoinPreviewBallCount() {
		int count = 0;
		for(int i = 0; i < mBallIsAlive.Length; i++) {
			if(mBallIsAlive[i]) {
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// One table per texture size; SetLocalizeMaterial picks the table whose suffix matches
	/// GetTextureSize.
	/// </summary>
	public DownloadData[] loadMaterial320 = new DownloadData[MaxLoadMaterial];
	public DownloadData[] loadMaterial480 = new DownloadData[MaxLoadMaterial];
	public DownloadData[] loadMaterial640 = new DownloadData[MaxLoadMaterial];
	public string[] useLangauge = new string[MaxLangauge];
	
	private static GameData mInstance = null;
	public static GameData Instance
	{
		get
		{
			return mInstance;
		}
	}

	// インスタンス化
	void Awake()
	{
		// Whichever GameData wakes last becomes Instance; before any has woken, Instance is null.
		mInstance = this;
	}

	/// <summary>
	/// The rootY parameter hides the static rootY field, and iType travels as the x position of
	/// each spawned object. NameDisp00 and NameDisp01 are always spawned. NameDisp02 to 07 are
	/// added when IsRetina is true; otherwise NameDisp02 to 04 are added when baseScreenWidth is
	/// 480. Type 10 spawns one more NameDisp00 whose x is NpcData.EnemyID.
	/// </summary>
	public void vNameDisp_Open( Camera pstCamera, int iType, float rootY )
	{
		Name_TargetCamera = pstCamera;
		
		bName_DispFlag = true;
		Instantiate( NameDisp00, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
		Instantiate( NameDisp01, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
		if( IsRetina() )
		{
			Instantiate( NameDisp02, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
			Instantiate( NameDisp03, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
			Instantiate( NameDisp04, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
			Instantiate( NameDisp05, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
			Instantiate( NameDisp06, new Vector3( iType, rootY, 0.0f), Quaternion.identity);	
			Instantiate( NameDisp07, new Vector3( iType, rootY, 0.0f), Quaternion.identity);	
		}
		else if(baseScreenWidth == 480)
		{
			Instantiate( NameDisp02, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
			Instantiate( NameDisp03, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
			Instantiate( NameDisp04, new Vector3( iType, rootY, 0.0f), Quaternion.identity);
		}		

		switch( iType )
		{
		case 10:
			Instantiate( NameDisp00, new Vector3( NpcData.EnemyID, rootY, 0.0f), Quaternion.identity);
			break;
		case 11:
			break;
		}
	}

	/// <summary>
	/// Only clears the display flag: iType is ignored and the spawned objects are not destroyed
	/// here.
	/// </summary>
	public void vNameDisp_Close( int iType )
	{
		bName_DispFlag = false;
	}

	public void vSE_Play( int iNo )
	{
		// The sound number is passed as the x position of the spawned OneShot object.
		Instantiate( OneShot, new Vector3( iNo , 0.0f, 0.0f), Quaternion.identity);
	}
	
	public static void SceneChange() {
		// nextSceneType has to be set before this overload is called.
		SceneChange(nextSceneType);
	}
	
	public static void SceneChange( SceneType scene )
	{
		// The index comes from the SceneType value cast to short, so the enum values must run from
		// 0 to 3 in this order. For example, NineballScene on Android with a 480-wide screen loads
		// "NineballScene480Android".
		string[] path = { "TitleScene", "NineballScene", "EightballScene", "FirstScene" };

		if( Application.platform == RuntimePlatform.IPhonePlayer )
 		{
			if( IsRetina() ) 
			{
				// Adding an int to a string appends its digits, giving for example
				// "TitleScene640".
				path[(short)scene] += 640;
			}
			else 
			{
				path[(short)scene] += 320;
			}
 		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			// For a 720x1280 screen, base becomes 640x1280 and use becomes 720x1280; heights of
			// 960 or less leave useScreenHeight at 960.
			if(Screen.width >= 640) {
				path[(short)scene] += 640;
	            useScreenWidth = Screen.width;
	            if(Screen.height <= 960) useScreenHeight = 960; else useScreenHeight = Screen.height;
	            rootY = 0.0f;				
				baseScreenWidth = 640;
				baseScreenHeight = Screen.height;	
	        } else if(Screen.width >= 480) {
				// For a 480x800 screen, useScreenHeight becomes 814 because the height is 854 or
				// less; base becomes 480x800.
				path[(short)scene] += 480;	
	            baseScreenWidth = 480;
	            baseScreenHeight = Screen.height;	          
	            useScreenWidth = Screen.width;
	            if(Screen.height <= 854) useScreenHeight = 814; else useScreenHeight = Screen.height;
	            rootY = 0.0f;
	        } else {
				// Below 480 wide, baseScreenWidth, baseScreenHeight and useScreenWidth keep their
				// earlier values.
				path[(short)scene] += 320;     
				useScreenHeight = 480; 
				rootY = 0.0f;	        	
	        }
			path[(short)scene] += "Android";
		} else {
			// Other platforms take the same suffixes; screens narrower than 480 leave every screen
			// variable unchanged.
			path[(short)scene] += GetTextureSize();
			path[(short)scene] += "Android";
			if(Screen.width >= 640) {
	            baseScreenWidth = 640;
	            baseScreenHeight = Screen.height;
            
	            useScreenWidth = Screen.width;
	            useScreenHeight = Screen.height;
	        } else if(Screen.width >= 480) {
	            baseScreenWidth = 480;
	            baseScreenHeight = Screen.height;
            
	            useScreenWidth = Screen.width;
	            useScreenHeight = Screen.height;
	        }			
		}
		
		// EventManager is cleared before the new level is requested.
		EventManager.Instance.Clear();
		Debug.Log( "SceneChange " + path[(short)scene]);
		
		Application.LoadLevel( path[(short)scene] );
	}

	/// <summary>
	/// Android and every other non-iPhone platform share the same width thresholds; the iPhone
	/// choice rests only on IsRetina.
	/// </summary>
	public static string GetTextureSize()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer ) 
		{
			if( IsRetina() ) return "640";
			else return "320";
		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			if(Screen.width >= 640) { return "640"; }
	        else if(Screen.width >= 480) { return "480"; }
	        else { return "320"; }
		}
		else 
		{
			if(Screen.width >= 640) { return "640"; }
	        else if(Screen.width >= 480) { return "480"; }
	        else { return "320"; }
		}
	}
	
	/// <summary>
	/// An iPad model and the listed early iPhone and iPod generations give false, and every other
	/// iPhone generation gives true. Off iPhone, any screen at least 640 wide counts as Retina.
	/// </summary>
	public static bool IsRetina() 
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if( iPhoneSettings.model == "iPad" ) return false;
			switch( iPhoneSettings.generation ) 
			{
			case iPhoneGeneration.iPhone:
			case iPhoneGeneration.iPhone3G:
			case iPhoneGeneration.iPhone3GS:
			case iPhoneGeneration.iPodTouch1Gen:
			case iPhoneGeneration.iPodTouch2Gen:
			case iPhoneGeneration.iPodTouch3Gen:
				return false;
			}
			return true;
		} 
		else if( Application.platform == RuntimePlatform.Android )
		{
			if(Screen.width >= 640) return true;
			else return false;
		}
		else
		{
			if(Screen.width >= 640) return true;
			else return false;
		}
	}
	/// <summary>
	/// Each branch ends with a directory separator, so file names can be appended directly.
	/// </summary>
	public static string GetDocumentPath()
	{
		string path;
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			// The first cut drops the last component of dataPath, and the second keeps the text up
			// to and including the next separator. For example, "/a/b/c/Data" becomes "/a/b/c" and
			// then "/a/b/", which gives "/a/b/Documents/".
			path = Application.dataPath;
			int dir = path.LastIndexOf( System.IO.Path.DirectorySeparatorChar ); 
			char[] temp = new char[dir];
			path.CopyTo( 0, temp, 0, dir );
			path = new String( temp );

			dir = path.LastIndexOf( System.IO.Path.DirectorySeparatorChar ); 
			char[] temp2 = new char[dir+1];
			path.CopyTo( 0, temp2, 0, dir + 1 );
			path = new String( temp2 );

			path = path + "Documents" + System.IO.Path.DirectorySeparatorChar;
		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			// Both branches yield the same fixed directory.
			if( JalsatoController.IsEnabled() )
			{
				path = "/data/data/of.jalsato.android.billiards001/";
			}
			else
			{
				path = "/data/data/of.jalsato.android.billiards001/";
			}
		}
		else
		{
			// Keeps dataPath up to and including its last separator, so "/x/y/Assets" becomes
			// "/x/y/Documents/".
			path = Application.dataPath;
			int dir = path.LastIndexOf( System.IO.Path.DirectorySeparatorChar ); 
			char[] temp = new char[dir+1];
			path.CopyTo( 0, temp, 0, dir + 1 );
			path = new String( temp ) + "Documents" + System.IO.Path.DirectorySeparatorChar;
		}
		
		Debug.Log( "path = " + path );
		return path;
	}
	
	/// <summary>
	/// Maps a screen position into camera space, and the layout width sets the x scale. At 320
	/// wide, x is scaled to 320 units. At 480 wide, x is shifted left by half the extra width. At
	/// 640 wide, x is halved. Any other baseScreenWidth leaves x unchanged.
	/// </summary>
	public static Vector3 ScreenToCameraPoint(Vector3 pos) {
		if(baseScreenWidth == 320) {
			pos.x = baseScreenWidth * ((pos.x / Screen.width)) * GUISprite.ScreenRateV3.x; 
		} else if(baseScreenWidth == 480) {
			pos.x = Screen.width * ((pos.x / Screen.width)) * GUISprite.ScreenRateV3.x - (Screen.width - baseScreenWidth) * 0.5f; 
		} else if(baseScreenWidth == 640) {
			pos.x = Screen.width * ((pos.x / Screen.width)) * GUISprite.ScreenRateV3.x * 0.5f - (Screen.width - baseScreenWidth) * 0.5f * 0.5f; 			
		}
		
		// y is measured down from the top edge as a negative value: y = Screen.height gives 0 and
		// y = 0 gives -baseScreenHeight. On tall Android screens it is shifted by half the excess
		// height; for example, a 480 base with a 1000 px screen adds (1000-854)*0.5 = 73.
		if(IsDevAndroid() && Screen.height <= 480) {
			pos.y = -baseScreenHeight * (1 - (pos.y / Screen.height));
		} else if(IsDevAndroid() && baseScreenWidth == 480 && Screen.height > 854) {
			pos.y = -baseScreenHeight * (1 - (pos.y / Screen.height)) + (Screen.height - 854) * 0.5f;
		} else if(IsDevAndroid() && baseScreenWidth == 640) {
			if(Screen.height > 960) {
				pos.y = -baseScreenHeight * (1 - (pos.y / Screen.height)) * 0.5f + (Screen.height - 960) * 0.5f * 0.5f;
			} else {
				pos.y = -baseScreenHeight * (1 - (pos.y / Screen.height)) * 0.5f;
			}
		} else {
			pos.y = -baseScreenHeight * (1 - (pos.y / Screen.height));		
		}
		return pos;
	}
	
	
	/// <summary>
	/// A failed download forces "en" so that the built-in resources match.
	/// </summary>
	public static string GetLangauge()	{
		if( downloadIsFailed ) {
			return "en";
		}

		return GetDefaultLangauge();
	}
	
	/// <summary>
	/// Converts the device language to the game's own codes, for example "de" becomes "ge", "es"
	/// becomes "sp", "pt" becomes "po", and either Chinese script becomes "ch". Unlisted languages
	/// and platforms other than iPhone and Android get "en".
	/// </summary>
	public static string GetDefaultLangauge()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			string systemLang = Binding.CurrentLanguage(); 
			if (systemLang == "de") systemLang = "ge";
			else if (systemLang == "es") systemLang = "sp";
			else if (systemLang == "fr") systemLang = "fr";
			else if (systemLang == "ko") systemLang = "ko";
			else if (systemLang == "it") systemLang = "it";
			else if (systemLang == "pt" || systemLang == "pt-PT") systemLang = "po";
			else if (systemLang == "zh-Hans") systemLang = "ch";
			else if (systemLang == "zh-Hant") systemLang = "ch";
			else systemLang = "en";
			return systemLang;
		} 
		else if( Application.platform == RuntimePlatform.Android)
		{
			string systemLang = Application.systemLanguage.ToString();
			if (systemLang == "German") systemLang = "ge";
			else if (systemLang == "French") systemLang = "fr";
			else if (systemLang == "Italian") systemLang = "it";
			else if (systemLang == "Korean") systemLang = "ko";
			else if (systemLang == "Portuguese") systemLang = "po";
			else if (systemLang == "Spanish") systemLang = "sp";
			else if (systemLang == "Chinese") systemLang = "ch";
			else systemLang = "en";
			return systemLang;
		}
		else
		{
			return "en";
		}
	}
	
	public static void SetBundleLangauge( string country )
	{
		bundleLang = country;
	}
	
	public static string GetBundleLangauge()
	{
		return bundleLang;
	}
	
	public static string GetLocale()
	{
		// JalsatoController.CurrentLocale returns an empty string unless it reports a development
		// Android build.
		if(Application.platform == RuntimePlatform.Android)
		{
			return JalsatoController.CurrentLocale();
		} 
		else if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			return Binding.CurrentLocale();
		} 
		else 
		{
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Runs only on iPhone and Android when IsDownloadResourceUse is true. Each entry with a
	/// material gets "&lt;textureName&gt;_&lt;size&gt;" from DownloadBundle; for example, "menu" at
	/// size "480" loads "menu_480". SetCommonTexture is called afterwards on every platform.
	/// </summary>
	public void SetLocalizeMaterial()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
		{
			string lang = GetLangauge();
			string size = GetTextureSize();
			
			if( IsDownloadResourceUse() )
			{
				DownloadData[] loadMaterial;
				
				if( size == "320" ) loadMaterial = loadMaterial320;
				else if( size == "480" ) loadMaterial = loadMaterial480;
				else loadMaterial = loadMaterial640;
				
				foreach( DownloadData data in loadMaterial )
				{
					if( data.material )
					{
						string textureName = data.textureName + "_" + size;
						Texture2D texture = DownloadBundle.Load(textureName, typeof(Texture2D)) as Texture2D;
						if( data.material != null )
						{
							Debug.Log(" / TextureName " + textureName);
							data.material.mainTexture = texture;
						}
					}
				}
			}
		}
				
		SetCommonTexture();
	}
	
	/// <summary>
	/// Runs only on iPhone builds that are not flagged as Android development builds, with a loaded
	/// bundle; elsewhere the title and option materials are left untouched.
	/// </summary>
	public void SetCommonTexture()
	{
		if( !IsDevAndroid() && Application.platform == RuntimePlatform.IPhonePlayer && DownloadBundle != null )
		{
			string size = GetTextureSize();
			Texture2D texture1 = DownloadBundle.Load("title_" + size, typeof(Texture2D)) as Texture2D;

			if( size == "320" ) matTitle320.mainTexture = texture1;
			else if( size == "480" ) matTitle480.mainTexture = texture1;
			else if( size == "640" ) matTitle640.mainTexture = texture1;
			
			Texture2D texture2 = DownloadBundle.Load("options_" + size, typeof(Texture2D)) as Texture2D;

			if( size == "320" ) matOption320.mainTexture = texture2;
			else if( size == "480" ) matOption480.mainTexture = texture2;
			else if( size == "640" ) matOption640.mainTexture = texture2;		
		}
	}
	/// <summary>
	/// Mirrors JalsatoController.IsDevAndroid.
	/// </summary>
	public static bool IsDevAndroid()
	{
		if(JalsatoController.IsDevAndroid())
		{
			return true;
		}		
		return false;
	}
	
	/// <summary>
	/// Returns false for "en" on a development Android build or after a resource error; every other
	/// case returns true.
	/// </summary>
	public static bool IsDownloadResourceUse()
	{
		string lang = GetLangauge();
		if( lang == "en" && IsDevAndroid() )
		{
			return false;
		}
		
		if( downloadResourceError )
		{
			return false;
		}
		return true;
	}
}
