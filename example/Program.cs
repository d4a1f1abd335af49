// The start: does the host's part of launching the game. It sets the screen, builds the objects
// the first scene holds (GameData, JalsatoController, DownloadFade, the download scene's root
// sprite tree, cameras and the scene itself, with the resource downloader pointed at the
// resource server's stand-in folder), steps frames until the game asks for another scene, and
// prints the engine's log and the scene asked for. A language argument (French, German...) runs
// it as an Android device in that language, which downloads that language's bundle.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static readonly string[] Parts = { "ErrorWindow", "Window", "Bar", "Number0", "Number1", "Number2" };

	static void Main(string[] args)
	{
		Engine.Reset();
		Screen.width = 640;
		Screen.height = 960;
		if (args.Length > 0)
		{
			Application.platform = RuntimePlatform.Android;
			Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[0]);
		}

		new GameObject("GameData").AddComponent<GameData>();
		new GameObject("JalsatoController").AddComponent<JalsatoController>();
		GameObject fade = new GameObject("DownloadFade");
		fade.AddComponent<GUITexture>();
		fade.AddComponent<DownloadFade>();

		// Root sprites come before the scene, as the engine's script order has it.
		GUISprite root = Sprite("RootSprite", null);
		root.isRoot = true;
		GUISprite main = Sprite("MainMenu", root.transform);
		Sprite("MaskBlack", main.transform);
		foreach (string size in new[] { "320", "480", "640" })
		{
			foreach (string part in Parts)
			{
				Sprite(part + "_" + size, main.transform);
			}
		}

		GameObject sceneObject = new GameObject("DownloadScene");
		sceneObject.AddComponent<AudioSource>();
		DownloadSceneAndroid scene = sceneObject.AddComponent<DownloadSceneAndroid>();
		scene.rootSprite = root;
		scene.targetCamera = new GameObject("GUICamera").AddComponent<Camera>();
		scene.initCamera = new GameObject("InitCamera").AddComponent<Camera>();
		ResourceDownloader downloader = sceneObject.AddComponent<ResourceDownloader>();
		downloader.serverUrl = "file://" + Path.Combine(AppContext.BaseDirectory, "ResourceServer") + "/";

		while (Engine.loadedLevel == null && Engine.frameCount < 1000)
		{
			Engine.Step(1f / 30f);
		}

		foreach (string line in Engine.log)
		{
			Console.WriteLine(line);
		}
		Console.WriteLine("Language: " + GameData.GetLangauge());
		Console.WriteLine("Scene asked for: " + Engine.loadedLevel);
	}

	static GUISprite Sprite(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		SpriteManager manager = go.AddComponent<SpriteManager>();
		manager.material = new Material();
		manager.material.mainTexture = new Texture2D(512, 512);
		go.AddComponent<BoxCollider>();
		GUISprite sprite = go.AddComponent<GUISprite>();
		sprite.spriteName = name;
		sprite.parentManager = manager;
		sprite.width = 16;
		sprite.height = 16;
		sprite.pixelWidth = 16;
		sprite.pixelHeight = 16;
		return sprite;
	}
}
