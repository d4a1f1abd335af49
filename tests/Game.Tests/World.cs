// Builds, in code, the objects a scene would hold, and steps the engine stand-in.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
	public const float Frame = 1f / 30f;

	/// <summary>A fresh engine, an empty save folder and the game's shared state at its start.</summary>
	public static void Reset()
	{
		Engine.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "billiards-tests", System.Guid.NewGuid().ToString("N"));
		Application.dataPath = Path.Combine(dir, "Data");
		EventManager.Instance.Clear();
		GameData.downloadTime = 0;
		GameData.downloadBarCnt = 0;
		GameData.downloadCashEnd = -1;
		GameData.downloadState = DownloadState.None;
		GameData.downloadIsDone = false;
		GameData.downloadIsFailed = false;
		GameData.downloadResourceError = false;
		GameData.DownloadBundle = null;
		GameData.isNineball = true;
		GameData.bBGM_SW = false;
		GameData.sBreakShotSE = 0;
		GameData.avatarTexture = null;
		GameData.baseScreenWidth = 320;
		GameData.baseScreenHeight = 480;
		SaveData.Load();
		ScoreData.Instance.Reset();
		NpcData.EnemyID = 0;
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step(Frame);
		}
	}

	/// <summary>Steps until the game asks for a scene; fails after the given frames.</summary>
	public static string RunUntilLevel(int maxFrames)
	{
		for (int i = 0; i < maxFrames && Engine.loadedLevel == null; i++)
		{
			Engine.Step(Frame);
		}
		return Engine.loadedLevel;
	}

	public static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>A sprite on the GUI01 layer with its SpriteManager and BoxCollider.</summary>
	public static T Sprite<T>(string name, Component parent, float x = 0, float y = 0, float size = 32) where T : GUISprite, new()
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("GUI01");
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.position = new Vector3(x, y, 0);
		SpriteManager manager = go.AddComponent<SpriteManager>();
		manager.material = new Material();
		manager.material.mainTexture = new Texture2D(1024, 1024);
		// A sprite of no size is never hit.
		go.AddComponent<BoxCollider>().size = Vector3.zero;
		T sprite = go.AddComponent<T>();
		sprite.spriteName = name;
		sprite.parentManager = manager;
		sprite.width = size;
		sprite.height = size;
		sprite.pixelWidth = 16;
		sprite.pixelHeight = 16;
		sprite.isRoot = parent == null;
		return sprite;
	}

	/// <summary>A touchable button that passes its action up to its parent.</summary>
	public static T Button<T>(string name, Component parent, float x, float y) where T : GUISprite, new()
	{
		T button = Sprite<T>(name, parent, x, y, 24);
		button.isTouch = true;
		button.useParentAction = true;
		return button;
	}

	public static Sprite SpriteOf(GUISprite sprite)
	{
		return (Sprite)typeof(GUISprite).GetField("mSprite", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sprite);
	}

	/// <summary>Which 16-pixel cell of a 1024-wide atlas row the sprite shows, counted from its own.</summary>
	public static int Cell(GUISprite sprite)
	{
		return (int)System.Math.Round((SpriteOf(sprite).lowerLeftUV.x * 1024 - sprite.pixelX) / 16);
	}

	public static bool Shown(GUISprite sprite)
	{
		return SpriteOf(sprite) != null && !SpriteOf(sprite).hidden;
	}

	public static GUISprite Sprite(string name, Component parent, float x = 0, float y = 0, float size = 32)
	{
		return Sprite<GUISprite>(name, parent, x, y, size);
	}

	/// <summary>The GUI camera: screen (sx, sy) looks at GUI point (sx, sy - Screen.height).</summary>
	public static Camera GuiCamera()
	{
		Camera camera = Add<Camera>("GUICamera");
		camera.transform.position = new Vector3(Screen.width * 0.5f, -Screen.height * 0.5f, -100);
		return camera;
	}

	/// <summary>A tap as the engine reads it: the mouse pressed on one frame and released on the next.</summary>
	public static void Tap(GUISprite sprite)
	{
		Vector3 p = sprite.transform.position;
		Input.mousePosition = new Vector3(p.x, p.y + Screen.height, 0);
		Input.mouseButton = true;
		Engine.Step(Frame);
		Input.mouseButton = false;
		Engine.Step(Frame);
	}

	/// <summary>The objects every scene keeps: GameData (with its prefabs) and JalsatoController.</summary>
	public static GameData Data()
	{
		GameData data = Add<GameData>("GameData");
		Add<JalsatoController>("JalsatoController");
		GameObject oneShot = Engine.Prefab("OneShot");
		oneShot.AddComponent<AudioSource>();
		oneShot.AddComponent<OneShot>();
		data.OneShot = oneShot;
		GameObject label = Engine.Prefab("NameDisp");
		foreach (string field in new[] { "NameDisp00", "NameDisp01", "NameDisp02", "NameDisp03", "NameDisp04", "NameDisp05", "NameDisp06", "NameDisp07" })
		{
			typeof(GameData).GetField(field).SetValue(data, label);
		}
		return data;
	}
}
