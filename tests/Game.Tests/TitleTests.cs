/*
 * Builds the title scene in the test world and drives it with taps. Choosing a mode and an
 * opponent starts a match after the fade, and locked opponents are refused per mode. The records
 * screen pages through saved counts, an option switch is saved, and the help pages wrap. Build
 * creates the menu, record, option and help surfaces with named child sprites, hands the surfaces
 * and every tappable button to TitleScene, and runs 10 frames before returning. Press waits out
 * the 0.1 second animation of ScaleAnimSprite buttons before the next step.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// Ten switches: an on sprite and an off sprite for each of five settings, kept in that order.
	/// </summary>
	static readonly string[] Switches = { "LineOn", "LineOff", "PowerOn", "PowerOff", "GuideOn", "GuideOff", "BgmOn", "BgmOff", "SeOn", "SeOff" };

	/// <summary>
	/// Handles to the built objects that the tests need; Button finds a child of the menu by name.
	/// </summary>
	public class Title
	{
		public TitleScene scene;
		public GUISprite menu;
		public RecordSurface record;
		public OptionSurface option;
		public HelpSurface help;
		public GUISprite Button(string name) { return menu.GetSprite(name); }
	}

	/// <summary>The title scene's objects, roots before the scene.</summary>
	public static Title Build()
	{
		Title t = new Title();
		World.Data();
		GameObject fade = new GameObject("Fade");
		fade.AddComponent<GUITexture>();
		// A short fade keeps the scene change within the few frames that the tests run for.
		fade.AddComponent<Fade>().time = 0.1f;

		t.menu = World.Sprite("TitleMenu", null, 0, 0, 0);
		string[] menu = { "NineballButton", "EightballButton", "StartButton", "RecordButton", "OptionButton", "HelpButton" };
		for (int i = 0; i < menu.Length; i++)
		{
			// Mode and action buttons sit 40 units apart on one row (x = 20, 60, …, 220), so each
			// tap lands on a single button.
			World.Button<ScaleAnimSprite>(menu[i], t.menu, 20 + 40 * i, -40).animTime = 0.1f;
		}
		// Nine opponent buttons, Enemy0 to Enemy8, spaced 33 units apart on a second row.
		for (int i = 0; i < 9; i++)
		{
			World.Button<GUISprite>("Enemy" + i, t.menu, 20 + 33 * i, -80);
		}

		// WinCount and LoseCount each hold one score sprite per opponent, matching the
		// per-opponent record arrays.
		t.record = World.Sprite<RecordSurface>("Record", null, 0, 0, 0);
		GUISprite board = World.Sprite("BaseBoard", t.record, 0, 0, 0);
		Score("PlayCount", board);
		Score("HighScore", board);
		foreach (string counts in new[] { "WinCount", "LoseCount" })
		{
			GUISprite parent = World.Sprite(counts, board, 0, 0, 0);
			for (int i = 0; i < 9; i++)
			{
				Score("Enemy" + i, parent);
			}
		}
		foreach (string name in new[] { "PageIndex", "RecordTitle", "UnlockName0", "UnlockName1", "UnlockName2" })
		{
			World.Sprite(name, board, 0, 0, 0);
		}
		World.Button<GUISprite>("LeftArrow", t.record, 40, -300);
		World.Button<GUISprite>("RightArrow", t.record, 280, -300);
		World.Button<GUISprite>("RecordBack", t.record, 160, -300).useParentAction = false;
		// Each surface starts hidden and is opened by its menu button.
		t.record.isDraw = false;

		t.option = World.Sprite<OptionSurface>("Option", null, 0, 0, 0);
		GUISprite optionBoard = World.Sprite("OptionBoard", t.option, 0, 0, 0);
		optionBoard.useParentAction = true;
		SwitchSprite[] switches = new SwitchSprite[Switches.Length];
		for (int i = 0; i < Switches.Length; i++)
		{
			switches[i] = World.Button<SwitchSprite>(Switches[i], optionBoard, 20 + 30 * i, -200);
		}
		for (int i = 0; i < Switches.Length; i++)
		{
			// i ^ 1 flips the lowest bit, pairing 0 with 1, 2 with 3 and so on, so each switch
			// points at its opposite.
			switches[i].partnerSprite = switches[i ^ 1];
		}
		World.Button<GUISprite>("OptionBack", t.option, 160, -300).useParentAction = false;
		t.option.isDraw = false;

		t.help = World.Sprite<HelpSurface>("Help", null, 0, 0, 0);
		World.Sprite("Board", t.help, 0, 0, 0);
		World.Sprite("Subtitle", t.help, 0, 0, 0);
		World.Button<GUISprite>("ControlButton", t.help, 20, -200);
		World.Button<GUISprite>("NineRuleButton", t.help, 60, -200);
		World.Button<GUISprite>("EightRuleButton", t.help, 100, -200);
		World.Button<GUISprite>("HelpBack", t.help, 160, -340).useParentAction = false;
		// The page view's sprites start hidden; choosing a help topic shows them.
		foreach (GUISprite page in new[] {
			World.Sprite("Text", t.help, 0, 0, 0), World.Button<GUISprite>("LeftArrow", t.help, 40, -300),
			World.Button<GUISprite>("RightArrow", t.help, 280, -300), World.Button<GUISprite>("IndexButton", t.help, 160, -260),
			World.Sprite("PageNow", t.help, 0, 0, 0), World.Sprite("PageMax", t.help, 0, 0, 0), World.Sprite("PageSlash", t.help, 0, 0, 0) })
		{
			page.isDraw = false;
		}
		t.help.isDraw = false;

		GameObject sceneObject = new GameObject("TitleScene");
		sceneObject.AddComponent<AudioSource>();
		t.scene = sceneObject.AddComponent<TitleScene>();
		t.scene.targetCamera = World.GuiCamera();
		t.scene.recordSurface = t.record;
		t.scene.optionSurface = t.option;
		t.scene.helpSurface = t.help;
		t.scene.buttons = new GUISprite[] { };
		System.Collections.Generic.List<GUISprite> buttons = new System.Collections.Generic.List<GUISprite>();
		// The button list holds the six menu buttons, the nine opponents and the three back
		// buttons, each looked up by name under its surface.
		foreach (string name in menu) buttons.Add(t.menu.transform.Find(name).GetComponent<GUISprite>());
		for (int i = 0; i < 9; i++) buttons.Add(t.menu.transform.Find("Enemy" + i).GetComponent<GUISprite>());
		buttons.Add(t.record.transform.Find("RecordBack").GetComponent<GUISprite>());
		buttons.Add(t.option.transform.Find("OptionBack").GetComponent<GUISprite>());
		buttons.Add(t.help.transform.Find("HelpBack").GetComponent<GUISprite>());
		t.scene.buttons = buttons.ToArray();
		foreach (GUISprite root in new[] { t.menu, t.record, t.option, t.help })
		{
			root.parentScene = t.scene;
		}
		// Ten frames let the scene start, so the tests can tap straight away.
		World.Run(10);
		return t;
	}

	static void Score(string name, GUISprite parent)
	{
		// Creates the named ScoreSprite and its Digit child, which is the sprite the tests read
		// the shown number from.
		World.Sprite(name + "Digit", World.Sprite<ScoreSprite>(name, parent, 0, 0, 0), 0, 0, 0);
	}

	/// <summary>Taps a ScaleAnimSprite button and waits out its scale animation.</summary>
	static void Press(GUISprite button)
	{
		World.Tap(button);
		World.Run(10);
	}

	[Fact]
	public void PickingModeAndOpponentStartsTheMatchAfterTheFade()
	{
		World.Reset();
		Title t = Build();
		Assert.True(t.scene.IsActiveTouch);

		// Eight-ball is pressed, then nine-ball; the last mode pressed is kept, which is why
		// nine-ball is asserted below.
		Press(t.Button("EightballButton"));
		Press(t.Button("NineballButton"));
		// Opponent buttons are plain GUISprites, so a single Tap selects one without any wait.
		World.Tap(t.Button("Enemy3"));
		Press(t.Button("StartButton"));
		// After Start the scene ignores touch while it fades out, and the level then loads within
		// 10 frames.
		Assert.False(t.scene.IsActiveTouch);

		Assert.Equal("NineballScene320Android", World.RunUntilLevel(10));
		Assert.True(GameData.isNineball);
		Assert.Equal(3, NpcData.EnemyID);
		Assert.Contains("SE/se_01", Engine.sounds);
	}

	[Fact]
	public void LockedOpponentIsRefusedUntilUnlockedForThatMode()
	{
		World.Reset();
		Title t = Build();
		Press(t.Button("EightballButton"));
		World.Tap(t.Button("Enemy7"));
		// A locked opponent leaves EnemyID at 0.
		Assert.Equal(0, NpcData.EnemyID);

		// The unlock is recorded for the mode that is current at the call, so nine-ball is set
		// only around it; back in eight-ball, Enemy7 is still refused.
		GameData.isNineball = true;
		SaveData.Instance.SetUnlockedEnemy(LockedEnemy.Enemy7);
		GameData.isNineball = false;
		World.Tap(t.Button("Enemy7"));
		Assert.Equal(0, NpcData.EnemyID);
		Press(t.Button("NineballButton"));
		World.Tap(t.Button("Enemy7"));
		Assert.Equal(7, NpcData.EnemyID);
	}

	[Fact]
	public void RecordsScreenShowsSavedCountsOnBothPages()
	{
		World.Reset();
		// Records 0 and 1 are the two record pages; the values are saved and reloaded before Build
		// so that the screen reads them from storage.
		SaveData.Instance.Records[0].playCount = 4;
		SaveData.Instance.Records[0].winCounts[2] = 3;
		SaveData.Instance.Records[1].playCount = 6;
		SaveData.Instance.Records[1].loseCounts[8] = 5;
		SaveData.Instance.Save();
		SaveData.Load();
		Title t = Build();
		GUISprite board = t.record.GetSprite("BaseBoard");

		Press(t.Button("RecordButton"));
		Assert.True(World.Shown(board.GetSprite("PlayCount").GetSprite("PlayCountDigit")));
		Assert.Equal(4, World.Cell(board.GetSprite("PlayCount").GetSprite("PlayCountDigit")));
		Assert.Equal(3, World.Cell(board.GetSprite("WinCount").GetSprite("Enemy2").GetSprite("Enemy2Digit")));

		// RightArrow moves to the second page and sets PageIndex to 1; a second tap wraps back to
		// the first page's counts.
		World.Tap(t.record.GetSprite("RightArrow"));
		Assert.Equal(6, World.Cell(board.GetSprite("PlayCount").GetSprite("PlayCountDigit")));
		Assert.Equal(5, World.Cell(board.GetSprite("LoseCount").GetSprite("Enemy8").GetSprite("Enemy8Digit")));
		Assert.Equal(1, World.Cell(board.GetSprite("PageIndex")));

		World.Tap(t.record.GetSprite("RightArrow"));
		Assert.Equal(4, World.Cell(board.GetSprite("PlayCount").GetSprite("PlayCountDigit")));

		// Back hides the surface, so its score sprites are no longer shown.
		World.Tap(t.record.GetSprite("RecordBack"));
		Assert.False(World.Shown(board.GetSprite("PlayCount")));
	}

	[Fact]
	public void OptionSwitchIsSavedAndReadBack()
	{
		World.Reset();
		Title t = Build();
		Press(t.Button("OptionButton"));
		GUISprite board = t.option.GetSprite("OptionBoard");
		// With sound on, SeOff shows cell 1; tapping it saves useSe as false and swaps the pair's
		// cells.
		Assert.Equal(1, World.Cell(board.GetSprite("SeOff")));

		World.Tap(board.GetSprite("SeOff"));
		Assert.False(SaveData.Instance.Option.useSe);
		Assert.Equal(0, World.Cell(board.GetSprite("SeOff")));
		Assert.Equal(1, World.Cell(board.GetSprite("SeOn")));
		// Reloading proves the change was written, and that other options such as BGM kept their
		// values.
		SaveData.Load();
		Assert.False(SaveData.Instance.Option.useSe);
		Assert.True(SaveData.Instance.Option.useBgm);

		World.Tap(t.option.GetSprite("OptionBack"));
		Assert.False(World.Shown(board.GetSprite("SeOn")));
	}

	[Fact]
	public void HelpArrowsWrapFromTheLastPageToTheFirst()
	{
		World.Reset();
		Title t = Build();
		Press(t.Button("HelpButton"));
		// Choosing a topic opens its first page and hides the topic buttons.
		World.Tap(t.help.GetSprite("ControlButton"));
		GUISprite text = t.help.GetSprite("Text");
		Assert.True(World.Shown(text));
		Assert.Equal("Texture/help_operation_01_320", text.parentManager.material.mainTexture.name);
		Assert.False(World.Shown(t.help.GetSprite("ControlButton")));

		// LeftArrow on the first page wraps to the seventh operation texture, and RightArrow from
		// there wraps back to the first.
		World.Tap(t.help.GetSprite("LeftArrow"));
		Assert.Equal("Texture/help_operation_07_320", text.parentManager.material.mainTexture.name);
		Assert.Equal(1, World.Cell(t.help.GetSprite("PageNow")));
		World.Tap(t.help.GetSprite("RightArrow"));
		Assert.Equal("Texture/help_operation_01_320", text.parentManager.material.mainTexture.name);
		Assert.Equal(0, World.Cell(t.help.GetSprite("PageNow")));

		// IndexButton leaves the pages and shows the topic buttons again.
		World.Tap(t.help.GetSprite("IndexButton"));
		Assert.True(World.Shown(t.help.GetSprite("ControlButton")));
	}
}
