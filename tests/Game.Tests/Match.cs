// The match scene's objects built in code, and the physics engine's part of a shot.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build makes each instance and fills every field. The other methods drive the match through
/// Engine.Step with World.Frame, or play a shot's collisions by hand.
/// </summary>
public class Match
{
	public GameScene scene;
	public GUISprite ui;
	public GameObject cue;
	public GameObject hole;
	public GameObject cushion;
	public PauseSurface pause;
	public ResultSurface result;

	/// <summary>
	/// Looks up a direct child of GameUI by name. A name that Build did not create gives null from
	/// Transform.Find, and the GetComponent call on it then throws a NullReferenceException.
	/// </summary>
	public GUISprite Ui(string name) { return ui.transform.Find(name).GetComponent<GUISprite>(); }

	/// <summary>The scene's objects, roots before the scene; the table lies along z at the balls' height.</summary>
	public static Match Build()
	{
		Match m = new Match();
		World.Data();
		Transform shadow = Engine.Prefab("Shadow").transform;
		GameObject handball = Ball("Handball", shadow);
		handball.AddComponent<ShotScript>();
		GameObject ball = Ball("Ball", shadow);
		// The stub's NameToLayer numbers names from 8 in the order they are first asked for.
		ball.layer = LayerMask.NameToLayer("TargetBall");

		m.cue = new GameObject("Cue");
		m.cue.tag = "GameController";
		m.cue.AddComponent<Rigidbody>();
		// Hit later fires this trigger box against the cue ball's sphere.
		m.cue.AddComponent<BoxCollider>().isTrigger = true;
		m.hole = new GameObject("Hole");
		// Index 1 points at the second of the two preview cameras set below.
		m.hole.AddComponent<HoleScript>().previewCameraIdx = 1;
		m.cushion = new GameObject("Cushion");
		m.cushion.AddComponent<CushionScript>();

		m.ui = World.Sprite("GameUI", null, 0, 0, 0);
		foreach (string name in new[] { "BackFilter", "ChangeText", "Effect", "TargetEffect", "Foul", "PlayerInfo", "EnemyInfo", "EnemyThink", "EnemyShot", "AimLine", "PowerGauge" })
		{
			World.Sprite(name, m.ui, 0, 0, 0).isDraw = false;
		}
		GUISprite avatars = World.Sprite("AvatarRoot", m.ui, 0, 0, 0);
		World.Sprite("Avatar0", avatars, 0, 0, 0);
		World.Sprite("Avatar1", avatars, 0, 0, 0);
		GUISprite winLose = World.Sprite("WinLoseRoot", m.ui, 0, 0, 0);
		foreach (string name in new[] { "Win", "Lose", "NormalWin", "FoulWin", "NormalLose", "FoulLose", "DropWinEight", "DropLoseEight" })
		{
			World.Sprite(name, winLose, 0, 0, 0).isDraw = false;
		}
		for (int i = 1; i < GameData.MaxBallNum; i++)
		{
			World.Sprite("Pocket" + i, m.ui, 0, 0, 0).isDraw = false;
		}
		// The order in this list matters: 0 Decide, 1 Skip, 2 Pause, 3 and 4 the two guides, then
		// Resume at 5 and Retry and Quit at 6 and 7. Tests and the scene fields read the buttons
		// by these indices.
		List<GUISprite> buttons = new List<GUISprite>();
		buttons.Add(World.Button<GUISprite>("DecideButton", m.ui, 280, -440));
		buttons.Add(World.Button<GUISprite>("SkipButton", m.ui, 240, -440));
		buttons.Add(World.Button<GUISprite>("PauseButton", m.ui, 300, -20));
		buttons.Add(World.Button<GUISprite>("Guide", m.ui, 40, -20));
		// Both guides are named Guide, so Ui would reach only the first. They are told apart by
		// spriteName and are reached through buttons[3] and buttons[4].
		buttons.Add(World.Button<GUISprite>("Guide", m.ui, 80, -20));
		buttons[3].spriteName = "GuideBanking";
		buttons[4].spriteName = "GuidePutHead";
		foreach (GUISprite button in buttons)
		{
			button.isDraw = false;
			button.useParentAction = false;
		}
		// Of these five buttons, only Pause is drawn at the start.
		buttons[2].isDraw = true;
		World.Button<TouchControlSprite>("SpinController", m.ui, 40, -400).name = "SpinController";
		World.Button<TouchControlSprite>("ShotController", m.ui, 100, -400);
		StabControlSprite stab = World.Button<StabControlSprite>("StabController", m.ui, 160, -400);
		// The icon sits at the control's own position and is a child of it. Tests compare its
		// position before and after a strike-point press.
		stab.iconSprite = World.Sprite("StabIcon", stab, 160, -400, 0);
		CameraZoomBar zoom = World.Button<CameraZoomBar>("ZoomBar", m.ui, 300, -200);
		zoom.targetIcon = World.Sprite("ZoomIcon", zoom, 300, -200, 0);
		zoom.topY = 100;
		zoom.bottomY = 300;

		m.pause = World.Sprite<PauseSurface>("Pause", null, 0, 0, 0);
		GUISprite body = World.Sprite("PauseBody", m.pause, 0, 0, 0);
		body.useParentAction = true;
		buttons.Add(World.Button<GUISprite>("ResumeButton", body, 160, -100));
		buttons[buttons.Count - 1].useParentAction = false;
		World.Button<GUISprite>("OptionButton", body, 160, -140);
		OptionSurface option = World.Sprite<OptionSurface>("Option", m.pause, 0, 0, 0);
		option.useParentAction = true;
		option.isDraw = false;
		GUISprite optionBoard = World.Sprite("OptionBoard", option, 0, 0, 0);
		optionBoard.useParentAction = true;
		string[] switches = { "LineOn", "LineOff", "PowerOn", "PowerOff", "GuideOn", "GuideOff", "BgmOn", "BgmOff", "SeOn", "SeOff" };
		// The switches are laid 30 pixels apart from x 20. For example, BgmOff at i = 7 sits at x
		// 230.
		for (int i = 0; i < switches.Length; i++)
		{
			World.Button<SwitchSprite>(switches[i], optionBoard, 20 + 30 * i, -200);
		}
		World.Button<GUISprite>("OptionBack", option, 160, -300);
		m.pause.isDraw = false;

		m.result = World.Sprite<ResultSurface>("ResultSurface", null, 0, 0, 0);
		GUISprite board = World.Sprite("BoardBase", m.result, 0, 0, 0);
		World.Sprite("MessageWin", board, 0, -100, 0);
		World.Sprite("MessageLose", board, 0, -200, 0);
		World.Sprite("AvatarEnemy", board, 100, -200, 0);
		UVAnimSprite effect = World.Sprite<UVAnimSprite>("WinEffect", board, 0, 0, 0);
		// Two 16 by 16 cells side by side, at x 0 and x 16.
		effect.cellX = new[] { 0, 16 };
		effect.cellY = new[] { 0, 0 };
		effect.cellWidth = new[] { 16, 16 };
		effect.cellHeight = new[] { 16, 16 };
		World.Sprite("PlayerScoreDigit", World.Sprite<ScoreSprite>("PlayerScore", board, 0, 0, 0), 0, 0, 0);
		World.Button<GUISprite>("NextButton", m.result, 160, -300);
		foreach (string name in new[] { "RetryButton", "QuitButton" })
		{
			GUISprite button = World.Button<GUISprite>(name, m.result, name == "RetryButton" ? 100 : 220, -340);
			button.useParentAction = false;
			button.isDraw = false;
			buttons.Add(button);
		}
		m.result.isDraw = false;

		// new GameObject is not an asset, so AddComponent sends Awake at once. The AudioSource
		// therefore already exists when GameScene wakes. All the fields below are set only after
		// that Awake.
		GameObject sceneObject = new GameObject("GameScene");
		sceneObject.AddComponent<AudioSource>();
		GameScene s = m.scene = sceneObject.AddComponent<GameScene>();
		s.targetCamera = World.GuiCamera();
		s.topCamera = World.Add<Camera>("TopCamera");
		s.topCamera.transform.position = new Vector3(0, 300, 0);
		// Set 300 above the centre and turned 90 degrees about x, so it looks straight down at the
		// table.
		s.topCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		s.previewCameras = new[] { World.Add<Camera>("Preview0"), World.Add<Camera>("Preview1") };
		s.handballPrefab = handball;
		s.ballPrefab = ball;
		s.cue = m.cue.transform;
		s.tableCenter = new Vector3(0, 23.00968f, 0);
		s.tableSize = new Vector3(100, 0, 200);
		s.backFilter = m.Ui("BackFilter");
		s.changeText = m.Ui("ChangeText");
		s.avatarRoot = avatars;
		s.effect = m.Ui("Effect");
		s.targetEffect = m.Ui("TargetEffect");
		s.foulSprite = m.Ui("Foul");
		s.winLoseRoot = winLose;
		s.skipButton = buttons[1];
		s.playerInfo = m.Ui("PlayerInfo");
		s.enemyInfo = m.Ui("EnemyInfo");
		s.enemyThink = m.Ui("EnemyThink");
		s.enemyShot = m.Ui("EnemyShot");
		s.aimLine = m.Ui("AimLine");
		s.powerGauge = m.Ui("PowerGauge");
		s.decideButton = buttons[0];
		s.guides = new[] { buttons[3], buttons[4] };
		// Slot 0 stays null, because the pocket sprites are numbered from 1.
		s.pocketSprites = new GUISprite[GameData.MaxBallNum];
		for (int i = 1; i < GameData.MaxBallNum; i++)
		{
			s.pocketSprites[i] = m.Ui("Pocket" + i);
		}
		s.buttons = buttons.ToArray();
		s.spinController = (TouchControlSprite)m.Ui("SpinController");
		s.shotController = (TouchControlSprite)m.Ui("ShotController");
		s.stabController = stab;
		s.zoomBar = zoom;
		s.pauseSurface = m.pause;
		s.resultSurface = m.result;
		// The three roots are tied to the scene only once every child exists.
		foreach (GUISprite root in new[] { m.ui, m.pause, m.result })
		{
			root.parentScene = s;
		}
		return m;
	}

	static GameObject Ball(string name, Transform shadow)
	{
		GameObject ball = Engine.Prefab(name);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>().radius = 2;
		ball.AddComponent<BallScript>().shadow = shadow;
		return ball;
	}

	public static Transform BallAt(int no)
	{
		return GameData.GetBallTransform(no);
	}

	public static void RunUntil(Func<bool> done, int maxFrames = 600)
	{
		// done is checked before each step, so nothing runs if it is already true. With maxFrames
		// at 600, the check after the 600th step throws.
		for (int i = 0; !done(); i++)
		{
			if (i == maxFrames)
			{
				throw new Exception("still waiting after " + maxFrames + " frames");
			}
			Engine.Step(World.Frame);
		}
	}

	/// <summary>Skips the replay of a shot that pocketed a ball.</summary>
	public void SkipReplay()
	{
		RunUntil(() => World.Shown(scene.skipButton));
		World.Tap(scene.skipButton);
	}

	public bool Shows(string result)
	{
		return World.Shown(Ui("WinLoseRoot").GetSprite(result));
	}

	public bool Aiming()
	{
		return World.Shown(Ui("ShotController"));
	}

	/// <summary>The player pulls the shot control down and lets go.</summary>
	public void PlayerShoots()
	{
		RunUntil(Aiming);
		GUISprite shot = Ui("ShotController");
		// Adding Screen.height to the sprite's y gives the mouse position. The pull is 60 pixels
		// down, held for one frame and released on the next.
		Vector3 p = shot.transform.position + new Vector3(0, Screen.height, 0);
		Input.mousePosition = p;
		Input.mouseButton = true;
		Engine.Step(World.Frame);
		Input.mousePosition = p - new Vector3(0, 60, 0);
		Engine.Step(World.Frame);
		Input.mouseButton = false;
		Engine.Step(World.Frame);
	}

	/// <summary>
	/// Waits for the cue's stroke, then plays the physics engine: the cue reaches the cue ball,
	/// which rolls, hits firstHit, the listed balls drop in the hole, and every ball stops with
	/// the cue ball at cueBallAt (when it stays on the table).
	/// </summary>
	public void Strike(int firstHit, Vector3 cueBallAt, params int[] pocketed)
	{
		WaitStroke();
		Hit(firstHit, cueBallAt, pocketed);
	}

	/// <summary>Waits until the cue is driven toward the cue ball.</summary>
	public void WaitStroke()
	{
		Vector3 last = cue.transform.position;
		int moves = 0;
		// Counts frames in a row on which the cue moved. A still frame resets the count, so two
		// moving frames in a row are needed. The first check compares the position with itself and
		// counts as still.
		RunUntil(() =>
		{
			bool moved = cue.transform.position != last;
			last = cue.transform.position;
			moves = moved ? moves + 1 : 0;
			return moves >= 2;
		});
	}

	public void Hit(int firstHit, Vector3 cueBallAt, params int[] pocketed)
	{
		Transform cueBall = BallAt(0);
		Engine.Trigger(cueBall.GetComponent<SphereCollider>(), cue.GetComponent<BoxCollider>());
		// After the trigger, the cue ball is sent at 60 along z, the table's long axis.
		cueBall.rigidbody.velocity = new Vector3(0, 0, 60);
		Engine.Step(World.Frame);
		// firstHit 0 means the cue ball touches no ball, since 0 is the cue ball itself.
		if (firstHit > 0)
		{
			Engine.Collide(cueBall.gameObject, BallAt(firstHit).gameObject);
		}
		Engine.Collide(cushion, cueBall.gameObject);
		foreach (int no in pocketed)
		{
			Engine.Collide(hole, BallAt(no).gameObject);
		}
		Engine.Step(World.Frame);
		// Once the cue ball is destroyed, for example after being pocketed, it converts to false
		// through Object's bool operator, and it is not placed.
		if (cueBall)
		{
			cueBall.position = cueBallAt;
			cueBall.rigidbody.velocity = Vector3.zero;
		}
		Engine.Step(World.Frame);
		Engine.Step(World.Frame);
	}
}
