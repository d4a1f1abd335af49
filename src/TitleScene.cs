using UnityEngine;

/// <summary>
/// The title: picks nine-ball or eight-ball and an opponent, starts the match, and opens the
/// records, options and help screens. TitleEventListener brings its events here.
/// </summary>
public class TitleScene : BaseScene
{
	/// <summary>
	/// Each gets an EventPressButton with its own name.
	/// </summary>
	public GUISprite[] buttons;
	public RecordSurface recordSurface;
	public OptionSurface optionSurface;
	public HelpSurface helpSurface;

	// フェードイベントリスナ
	private TitleEventListener mTitleEventListener;
	private SeEventListener mSeEventListener;

	public override void Load()
	{
		base.Load();
		GameData.Instance.SetLocalizeMaterial();
	}

	public override void Initialize()
	{
		base.Initialize();

		mTitleEventListener = new TitleEventListener(this);
		EventManager manager = EventManager.Instance;
		manager.AddListener(mTitleEventListener, EventFadeInEnd.eventType);
		manager.AddListener(mTitleEventListener, EventFadeOutEnd.eventType);
		manager.AddListener(mTitleEventListener, EventPressButton.eventType);
		manager.AddListener(mTitleEventListener, EventActivated.eventType);
		manager.AddListener(mTitleEventListener, EventInterrupted.eventType);
		mSeEventListener = new SeEventListener();
		manager.AddListener(mSeEventListener, EventPlaySe.eventType);

		foreach (GUISprite button in buttons)
		{
			EventPressButton pressButton = new EventPressButton();
			pressButton.buttonName = button.name;
			button.eventData = pressButton;
		}

		// Touch comes on when the fade-out ends.
		mIsActiveTouch = false;
		Fade.Instance.FadeOut(Fade.Instance.time);
	}

	public override void SelfUpdate()
	{
		base.SelfUpdate();

		// 全てのEventを時間経過を通知する
		EventManager.Instance.Tick();
	}

	/// <summary>
	/// The platform resumed the game.
	/// </summary>
	public void Activated()
	{
		GameData.isActivated = false;
		NativeApiAccesser.CallUnityPause(false);
	}

	/// <summary>
	/// The platform paused the game.
	/// </summary>
	public void Interrupted()
	{
		NativeApiAccesser.CallUnityPause(true);
	}

	public void SceneChange()
	{
		GameData.SceneChange();
	}

	public void PressButton(string buttonName)
	{
		switch (buttonName)
		{
		case "NineballButton":
			GameData.isNineball = true;
			break;
		case "EightballButton":
			GameData.isNineball = false;
			break;
		case "StartButton":
			GameData.nextSceneType = GameData.isNineball ? SceneType.Nineball : SceneType.Eightball;
			mIsActiveTouch = false;
			Fade.Instance.FadeIn(Fade.Instance.time);
			break;
		case "RecordButton":
			recordSurface.Open();
			break;
		case "RecordBack":
			recordSurface.Close();
			break;
		case "OptionButton":
			optionSurface.Open();
			break;
		case "OptionBack":
			SetIsDrawSurface(optionSurface, false);
			break;
		case "HelpButton":
			SetIsDrawSurface(helpSurface, true);
			break;
		case "HelpBack":
			SetIsDrawSurface(helpSurface, false);
			break;
		default:
			SelectEnemy(buttonName);
			break;
		}
	}

	/// <summary>
	/// "Enemy0" to "Enemy8"; a locked opponent of the chosen mode is refused.
	/// </summary>
	void SelectEnemy(string buttonName)
	{
		if (!buttonName.StartsWith("Enemy"))
		{
			return;
		}
		int enemy = int.Parse(buttonName.Substring("Enemy".Length));
		GameMode mode = GameData.isNineball ? GameMode.Nineball : GameMode.Eightball;
		if (enemy >= NpcData.FirstLockedEnemy && !SaveData.Instance.GetIsUnlockedEnemy(mode, (LockedEnemy)(enemy - NpcData.FirstLockedEnemy)))
		{
			return;
		}
		NpcData.EnemyID = enemy;
	}

	static void SetIsDrawSurface(GUISprite surface, bool isDraw)
	{
		surface.IsDraw = isDraw;
		surface.SetIsDraw(isDraw);
	}
}
