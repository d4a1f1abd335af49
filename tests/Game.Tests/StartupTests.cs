/*
 * Runs the start-up download scene on desktop, iPhone and Android and checks where it leads. It
 * covers the title scene whose name carries the screen width, the progress bar and its digits
 * during a download, the bundle language chosen, and the error path when the server folder holds
 * no bundle. Build creates the sprite tree first, then the scene component, and sets its
 * rootSprite and initCamera fields by reflection. When a server is given, Build also attaches a
 * ResourceDownloader that points at a file URL. The tests then step frames and read GameData's
 * download state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartupTests
{
	/// <summary>
	/// Each part gets one sprite per width, suffixed _320, _480 or _640; the tests read the copy
	/// whose suffix matches the screen width in use.
	/// </summary>
	static readonly string[] Parts = { "ErrorWindow", "Window", "Bar", "Number0", "Number1", "Number2" };
	/// <summary>The resource server's stand-in folder, as the start points the downloader at it.</summary>
	static readonly string Server = "file://" + Path.Combine(AppContext.BaseDirectory, "ResourceServer") + "/";

	/// <summary>The first scene's objects, roots before the scene; with a server, the scene holds the downloader.</summary>
	static GUISprite Build<T>(string server = null) where T : BaseScene, new()
	{
		World.Data();
		GameObject fade = new GameObject("DownloadFade");
		fade.AddComponent<GUITexture>();
		fade.AddComponent<DownloadFade>();
		GUISprite root = World.Sprite("RootSprite", null);
		GUISprite main = World.Sprite("MainMenu", root);
		World.Sprite("MaskBlack", main);
		foreach (string size in new[] { "320", "480", "640" })
		{
			foreach (string part in Parts)
			{
				World.Sprite(part + "_" + size, main, 100, -200, 16);
			}
		}
		GameObject sceneObject = new GameObject("DownloadScene");
		sceneObject.AddComponent<AudioSource>();
		T scene = sceneObject.AddComponent<T>();
		scene.targetCamera = World.GuiCamera();
		Camera init = World.Add<Camera>("InitCamera");
		// GetField with only a name finds public fields alone, so each T must declare public
		// rootSprite and initCamera; otherwise GetField returns null and SetValue throws.
		typeof(T).GetField("rootSprite").SetValue(scene, root);
		typeof(T).GetField("initCamera").SetValue(scene, init);
		// Without a server no downloader is added, and the scene runs on whatever download state
		// the test sets by hand.
		if (server != null)
		{
			sceneObject.AddComponent<ResourceDownloader>().serverUrl = server;
		}
		return main;
	}

	[Fact]
	public void DesktopStartGoesToTheTitleNamedForTheScreen()
	{
		World.Reset();
		Screen.width = 480;
		Screen.height = 800;
		Build<DownloadSceneAndroid>();

		// The desktop start skips downloading and loads the title after one frame; a width of 480
		// selects the 480 scene and is stored as the base screen width.
		Assert.Equal("TitleScene480Android", World.RunUntilLevel(10));
		Assert.Equal(1, Engine.frameCount);
		Assert.Equal(480, GameData.baseScreenWidth);
		Assert.Contains("SceneChange TitleScene480Android", Engine.log);
	}

	[Fact]
	public void DownloadUnderWayAdvancesTheBarUntilFullAndEnd()
	{
		World.Reset();
		Application.platform = RuntimePlatform.IPhonePlayer;
		iPhoneSettings.model = "iPhone";
		iPhoneSettings.generation = iPhoneGeneration.iPhone3GS;
		GUISprite main = Build<DownloadScene>();
		// The state is forced to Downloading with an empty bundle, so the bar animates without any
		// downloader.
		GameData.downloadState = DownloadState.Downloading;
		GameData.DownloadBundle = new AssetBundle();

		// The bar holds at 0 through the first 199 frames and only then starts filling.
		World.Run(199);
		Assert.Equal(0, GameData.downloadBarCnt);
		World.Run(11);
		// 1, 2, 3, then two a frame: 3 + 2 * 8 = 19 after eleven frames.
		Assert.Equal(19, GameData.downloadBarCnt);
		// The bar width is count × 2 × 0.885 at the 320 layout, so 19 gives 33.63; the digits show
		// the tens and the units.
		Assert.Equal(19 * 2 * 0.885f, World.SpriteOf(main.GetSprite("Bar_320")).width, 3);
		Assert.Equal(1, World.Cell(main.GetSprite("Number1_320")));
		Assert.Equal(9, World.Cell(main.GetSprite("Number2_320")));

		// A further 100 frames reach the cap of 100, yet no level loads until the state becomes
		// End; the iPhone title name has no Android suffix.
		World.Run(100);
		Assert.Equal(100, GameData.downloadBarCnt);
		Assert.Null(Engine.loadedLevel);
		GameData.downloadState = DownloadState.End;
		Assert.Equal("TitleScene320", World.RunUntilLevel(2));
	}


	[Fact]
	public void AndroidDownloadsTheBundleOfItsLanguageAndReachesTheTitle()
	{
		World.Reset();
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.French;
		Screen.width = 640;
		Screen.height = 960;
		GUISprite main = Build<DownloadSceneAndroid>(Server);
		Material title = new Material();
		// Slot 0 of the 640 material list is named title, and the bundle supplies its texture as
		// title_640.
		GameData.Instance.loadMaterial640[0].textureName = "title";
		GameData.Instance.loadMaterial640[0].material = title;

		// The download counts as complete when downloadTime reaches 100; the normal window is
		// shown rather than the error window.
		Match.RunUntil(() => GameData.downloadTime == 100);
		Assert.Equal(DownloadState.End, GameData.downloadState);
		Assert.True(World.Shown(main.GetSprite("Window_640")));
		Assert.Equal("TitleScene640Android", World.RunUntilLevel(10));
		Assert.Equal("fr", GameData.GetLangauge());
		// The next scene's Load takes its localised textures from the bundle.
		GameData.Instance.SetLocalizeMaterial();
		Assert.Equal("title_640", title.mainTexture.name);
	}

	[Fact]
	public void IphoneDownloadRunsTheBarToTheTitle()
	{
		World.Reset();
		Application.platform = RuntimePlatform.IPhonePlayer;
		Binding.language = "de";
		Build<DownloadScene>(Server);

		Assert.Equal("TitleScene640", World.RunUntilLevel(300));
		Assert.Equal(100, GameData.downloadBarCnt);
		// On iPhone the language comes from Binding.language, and de maps to the bundle code ge.
		Assert.Equal("ge", GameData.GetBundleLangauge());
	}

	[Fact]
	public void LanguageWithNoBundleTakesTheErrorPath()
	{
		// A fresh folder name under the temp path that is never created, so there is no bundle for
		// any language.
		string empty = "file://" + Path.Combine(Path.GetTempPath(), "billiards-tests", Guid.NewGuid().ToString("N")) + "/";
		World.Reset();
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.French;
		Screen.width = 640;
		Screen.height = 960;
		GUISprite main = Build<DownloadSceneAndroid>(empty);

		// Steps up to 200 frames and stops as soon as the failure flag is set.
		for (int i = 0; i < 200 && !GameData.downloadIsFailed; i++)
		{
			Engine.Step(World.Frame);
		}
		Assert.True(GameData.downloadIsFailed);
		Assert.Null(GameData.DownloadBundle);
		Assert.True(World.Shown(main.GetSprite("ErrorWindow_640")));
		Assert.False(World.Shown(main.GetSprite("Window_640")));
		Assert.Null(Engine.loadedLevel);
		// A failed download forces English, which this build takes from its own textures.
		Assert.Equal("TitleScene640Android", World.RunUntilLevel(1));

		// On iPhone the error window stays up 300 frames, then the game quits.
		World.Reset();
		Application.platform = RuntimePlatform.IPhonePlayer;
		Binding.language = "fr";
		main = Build<DownloadScene>(empty);
		// After the first 100 frames the failure is set; quitting is checked at 299 and at 300
		// further frames, which pins the delay exactly.
		World.Run(100);
		Assert.True(GameData.downloadIsFailed);
		Assert.True(World.Shown(main.GetSprite("ErrorWindow_640")));
		World.Run(299);
		Assert.False(Engine.quit);
		World.Run(1);
		Assert.True(Engine.quit);
	}
}
