using UnityEngine;

/// <summary>
/// The match: nine-ball or eight-ball (GameData.isNineball) against NpcData.EnemyID. Its
/// processes run the steps of the match, RuleEventListener judges each shot, and
/// GameEventListener brings the controls' and processes' events here.
/// </summary>
public class GameScene : BaseScene
{
	private const float AimRate = 0.5f;		// 度/ピクセル
	private const float PowerRate = 0.05f;	// ショット強さ/ピクセル
	private const float SpinPower = 30.0f;
	private const float EnemyShotRate = 2.0f;
	private const float CueGap = 1.0f;
	private const int PocketDrawLayer = 10;

	// シーンが持つオブジェクト
	public Camera topCamera;
	public Camera[] previewCameras;
	public GameObject handballPrefab;
	public GameObject ballPrefab;
	public Transform cue;
	/// <summary>
	/// The centre of the table at the balls' height, and its size: x across, z along, with the
	/// head cushion on the -z side.
	/// </summary>
	public Vector3 tableCenter;
	public Vector3 tableSize = new Vector3(100.0f, 0, 200.0f);

	// スプライト
	public GUISprite backFilter;
	public GUISprite changeText;
	public GUISprite avatarRoot;
	public GUISprite effect;
	public GUISprite targetEffect;
	public GUISprite foulSprite;
	public GUISprite winLoseRoot;
	public GUISprite skipButton;
	public GUISprite playerInfo;
	public GUISprite enemyInfo;
	public GUISprite enemyThink;
	public GUISprite enemyShot;
	public GUISprite aimLine;
	public GUISprite powerGauge;
	public GUISprite decideButton;
	public GUISprite[] guides;			// GuideType順
	public GUISprite[] pocketSprites;	// ボール番号順
	/// <summary>
	/// Each gets an EventPressButton with its own name.
	/// </summary>
	public GUISprite[] buttons;
	public TouchControlSprite spinController;
	public TouchControlSprite shotController;
	public StabControlSprite stabController;
	public CameraZoomBar zoomBar;
	public PauseSurface pauseSurface;
	public ResultSurface resultSurface;

	/// <summary>
	/// The avatar atlas scale for layouts other than 480: 2 on retina layouts, else 1.
	/// </summary>
	public int screenRate = 1;

	private ProcessManager mProcessManager;
	private RuleEventListener mRuleEventListener;
	private GameEventListener mGameEventListener;
	private SeEventListener mSeEventListener;
	private EventStabReset mEventStabReset = new EventStabReset();

	private PlayerType mCurrentPlayer;
	private GamePhase mPhase;
	private Camera mCurrentCamera;
	private Transform mHandball;
	private BoxCollider mPutArea;
	private PutBallProcess mPutBallProcess;
	private ShotBallProcess mShotBallProcess;
	private RecPreviewProcess mRecPreviewProcess;
	private PreviewProcess mPreviewProcess;
	private GuideType mGuideType;
	private ResultType mResultType;
	private float mAimAngle;
	private Vector3 mSpin;
	private bool mBallInHand;
	private int[] mPocketCount = new int[2];

	public PlayerType CurrentPlayer
	{
		get { return mCurrentPlayer; }
		set { mCurrentPlayer = value; }
	}

	public GamePhase Phase
	{
		get { return mPhase; }
		set { mPhase = value; }
	}

	public Camera CurrentCamera
	{
		get { return mCurrentCamera; }
	}

	public override void Load()
	{
		base.Load();
		GameData.Instance.SetLocalizeMaterial();
	}

	public override void Initialize()
	{
		base.Initialize();

		screenRate = GameData.IsRetina() ? 2 : 1;
		mProcessManager = new ProcessManager();

		mRuleEventListener = new RuleEventListener(this);
		EventManager manager = EventManager.Instance;
		manager.AddListener(mRuleEventListener, EventCreateTargetBalls.eventType);
		manager.AddListener(mRuleEventListener, EventMoveBall.eventType);
		manager.AddListener(mRuleEventListener, EventHitBall.eventType);
		manager.AddListener(mRuleEventListener, EventPocketBall.eventType);
		manager.AddListener(mRuleEventListener, EventStopBall.eventType);
		manager.AddListener(mRuleEventListener, EventEndPreview.eventType);

		mGameEventListener = new GameEventListener(this);
		manager.AddListener(mGameEventListener, EventPressButton.eventType);
		manager.AddListener(mGameEventListener, EventTouchController.eventType);
		manager.AddListener(mGameEventListener, EventShotEnd.eventType);
		manager.AddListener(mGameEventListener, EventPlayerChange.eventType);
		manager.AddListener(mGameEventListener, EventGuide.eventType);
		manager.AddListener(mGameEventListener, EventCallResult.eventType);

		mSeEventListener = new SeEventListener();
		manager.AddListener(mSeEventListener, EventPlaySe.eventType);

		foreach (GUISprite button in buttons)
		{
			EventPressButton pressButton = new EventPressButton();
			pressButton.buttonName = button.name;
			button.eventData = pressButton;
		}
		spinController.eventData = new EventTouchController();
		shotController.eventData = new EventTouchController();
		stabController.eventData = new EventTouchController();
		zoomBar.targetCamera = topCamera;

		ScoreData.Instance.Reset();
		GameData.sBreakShotSE = 0;
		GameData.Instance.vNameDisp_Open(topCamera, 10, GameData.rootY);

		ChangeTopCamera();
		SetIsDrawControls(false);
		mPhase = GamePhase.Banking;
		ChangePlayer(PlayerType.Player);
	}

	public override void SelfUpdate()
	{
		base.SelfUpdate();

		mProcessManager.UpdateProcesses();

		// 全てのEventを時間経過を通知する
		EventManager.Instance.Tick();
	}

	/*
		カメラ
	*/
	public void ChangeTopCamera()
	{
		SetCamera(topCamera);
	}

	/// <summary>
	/// The replay camera of the hole a ball last entered.
	/// </summary>
	public void ChangePreviewCamera(int idx)
	{
		SetCamera(previewCameras[idx]);
	}

	void SetCamera(Camera camera)
	{
		topCamera.enabled = false;
		foreach (Camera preview in previewCameras)
		{
			preview.enabled = false;
		}
		camera.enabled = true;
		mCurrentCamera = camera;
	}

	/*
		手球
	*/
	public Transform CreateHandball()
	{
		GameObject ball = (GameObject)Instantiate(handballPrefab, HeadSpot(), Quaternion.identity);
		ball.GetComponent<BallScript>().no = 0;
		mHandball = ball.transform;
		return mHandball;
	}

	/// <summary>
	/// The TouchController-layer area where the cue ball may be placed: behind the head string
	/// for the break, the whole table for ball in hand.
	/// </summary>
	public void CreatePutArea(bool isAll)
	{
		GameObject area = new GameObject("PutArea");
		area.layer = LayerMask.NameToLayer("TouchController");
		mPutArea = area.AddComponent<BoxCollider>();
		float length = isAll ? tableSize.z : tableSize.z * 0.25f;
		mPutArea.size = new Vector3(tableSize.x, 1.0f, length);
		area.transform.position = new Vector3(tableCenter.x, tableCenter.y, HeadCushionZ() + length * 0.5f);
	}

	public void StartPutProcess()
	{
		mPutBallProcess = new PutBallProcess(this);
		mPutBallProcess.Effect = effect;
		mPutBallProcess.TargetEffect = targetEffect;
		mProcessManager.Attach(mPutBallProcess);
		SetIsDraw(decideButton, true);
	}

	public void MoveHandball(Vector3 point)
	{
		mHandball.position = new Vector3(point.x, mHandball.position.y, point.z);
	}

	public float GetHandballRadius()
	{
		return mHandball.GetComponent<SphereCollider>().radius;
	}

	public Vector3 GetHandballPositionOnScreen()
	{
		return GameData.ScreenToCameraPoint(mCurrentCamera.WorldToScreenPoint(mHandball.position));
	}

	/// <summary>
	/// The lowest ball on the table.
	/// </summary>
	public Vector3 GetTargetBallPositionOnScreen()
	{
		for (int i = 1; i < GameData.MaxBallNum; i++)
		{
			Transform ball = GameData.GetBallTransform(i);
			if (ball != null)
			{
				return GameData.ScreenToCameraPoint(mCurrentCamera.WorldToScreenPoint(ball.position));
			}
		}
		return Vector3.zero;
	}

	public bool GetIsCurrentPocketedBall(int i)
	{
		return mRuleEventListener.IsPocketed(i);
	}

	float HeadCushionZ()
	{
		return tableCenter.z - tableSize.z * 0.5f;
	}

	Vector3 HeadSpot()
	{
		return new Vector3(tableCenter.x, tableCenter.y, HeadCushionZ() + tableSize.z * 0.125f);
	}

	/*
		バンキング・ブレイク
	*/
	public void StartBankingShot()
	{
		mProcessManager.Attach(new BankingStartProcess());

		CreateHandball();
		float side = (mCurrentPlayer == PlayerType.Player) ? -0.25f : 0.25f;
		mHandball.position = new Vector3(tableCenter.x + tableSize.x * side, tableCenter.y, HeadCushionZ() + tableSize.z * 0.25f);
		StartShotTurn();
	}

	/// <summary>
	/// How far the banked cue ball stopped from the head cushion; a ball gone from the table is
	/// farthest. The ball is taken off the table.
	/// </summary>
	public float EndBankingShot()
	{
		if (GameData.GetBallTransform(0) == null)
		{
			return float.MaxValue;
		}
		float distance = mHandball.position.z - HeadCushionZ();
		RemoveBall(mHandball);
		return distance;
	}

	public void StartBreakshot()
	{
		mPhase = GamePhase.Game;
		mProcessManager.Attach(new BreakshotStartProcess(this));
	}

	public void PutBreakshotEnemy()
	{
		mHandball.position = HeadSpot();
	}

	/*
		ターン
	*/
	public void ChangePlayer(PlayerType nextPlayer)
	{
		mProcessManager.Attach(CreatePlayerChange(nextPlayer));
	}

	PlayerChangeProcess CreatePlayerChange(PlayerType nextPlayer)
	{
		PlayerChangeProcess change = new PlayerChangeProcess(this);
		change.NextPlayer = nextPlayer;
		change.BackFilter = backFilter;
		change.ChangeText = changeText;
		change.AvatarSprite = avatarRoot;
		return change;
	}

	/// <summary>
	/// Shows the foul, then hands the other player the turn with ball in hand.
	/// </summary>
	public void Foul()
	{
		mBallInHand = true;
		FoulProcess foul = new FoulProcess();
		foul.FoulSprite = foulSprite;
		foul.Next = CreatePlayerChange(OtherPlayer());
		mProcessManager.Attach(foul);
	}

	public PlayerType OtherPlayer()
	{
		return (mCurrentPlayer == PlayerType.Player) ? PlayerType.Enemy : PlayerType.Player;
	}

	/// <summary>
	/// A turn starts: with ball in hand the cue ball is placed first.
	/// </summary>
	public void StartTurn()
	{
		EventManager.Instance.TriggerEvent(mEventStabReset);
		mSpin = Vector3.zero;
		IsDrawInfo(true, mCurrentPlayer);

		if (mBallInHand)
		{
			mBallInHand = false;
			if (!mHandball)
			{
				CreateHandball();
			}
			if (mCurrentPlayer == PlayerType.Player)
			{
				CreatePutArea(true);
				StartPutProcess();
				return;
			}
			PutBreakshotEnemy();
		}
		StartShotTurn();
	}

	void StartShotTurn()
	{
		if (mCurrentPlayer == PlayerType.Player)
		{
			StartAim();
		}
		else
		{
			EnemyShot();
		}
	}

	void EndPut()
	{
		mPutBallProcess.Kill();
		mPutBallProcess = null;
		Destroy(mPutArea.gameObject);
		SetIsDraw(decideButton, false);
		StartAim();
	}

	/// <summary>
	/// The player aims at the target ball first; the line and the gauge follow their options.
	/// </summary>
	void StartAim()
	{
		AimAt(mRuleEventListener.GetTargetBall(mCurrentPlayer));
		SetIsDrawControls(true);
		OptionData option = SaveData.Instance.Option;
		SetIsDraw(aimLine, option.drawLine);
		SetIsDraw(powerGauge, option.drawPower);
	}

	void AimAt(int target)
	{
		Transform ball = GameData.GetBallTransform(target);
		mAimAngle = 0;
		if (target > 0 && ball != null)
		{
			Vector3 dir = ball.position - mHandball.position;
			mAimAngle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		}
		PlaceCue();
	}

	/// <summary>
	/// The cue lies behind the cue ball facing away from it, so ShotBallProcess drives it toward
	/// the ball.
	/// </summary>
	void PlaceCue()
	{
		Quaternion aim = Quaternion.Euler(0, mAimAngle, 0);
		cue.rotation = aim * Quaternion.Euler(0, 180.0f, 0);
		cue.position = mHandball.position - aim * Vector3.forward * (GetHandballRadius() + CueGap);
		// The top camera shows z upward and x to the right, so the aim turns the line clockwise.
		aimLine.transform.position = GetHandballPositionOnScreen();
		aimLine.transform.rotation = Quaternion.Euler(0, 0, -mAimAngle);
		aimLine.TransformSprite();
	}

	/*
		コンピュータ
	*/
	public void EnemyShot()
	{
		mProcessManager.Attach(new EnemyProcess(this));
	}

	public void DrawEnemyInfoThink()
	{
		SetIsDraw(enemyThink, true);
		SetIsDraw(enemyShot, false);
	}

	public void DrawEnemyInfoShot()
	{
		SetIsDraw(enemyThink, false);
		SetIsDraw(enemyShot, true);
	}

	/// <summary>
	/// The computer aims from the cue ball at its target ball and shoots like the player.
	/// </summary>
	public void ExecEnemyShot()
	{
		AimAt(mRuleEventListener.GetTargetBall(PlayerType.Enemy));
		mShotBallProcess = new ShotBallProcess();
		mShotBallProcess.ShotRate = EnemyShotRate;
		Shoot();
	}

	public void IsDrawInfo(bool isDraw, PlayerType player)
	{
		SetIsDraw((player == PlayerType.Player) ? playerInfo : enemyInfo, isDraw);
	}

	/*
		ショット
	*/
	public void TouchController(EventTouchController touch)
	{
		if (touch == spinController.eventData)
		{
			mAimAngle += (touch.NowPosition.x - touch.PrevPosition.x) * AimRate;
			PlaceCue();
		}
		else if (touch == stabController.eventData)
		{
			mSpin = touch.FirstPosition;
		}
		else if (touch.Phase == TouchPhase.Began)
		{
			mShotBallProcess = new ShotBallProcess();
		}
		else if (touch.Phase == TouchPhase.Moved)
		{
			mShotBallProcess.ShotRate = (touch.FirstPosition.y - touch.NowPosition.y) * PowerRate;
		}
		else
		{
			Shoot();
		}
	}

	void Shoot()
	{
		SetIsDrawControls(false);
		SetIsDraw(enemyShot, false);

		GameData.StartPreparePreview();
		mRuleEventListener.StartShot();

		mRecPreviewProcess = new RecPreviewProcess();
		mProcessManager.Attach(mRecPreviewProcess);
		mShotBallProcess.CueTransform = cue;
		mProcessManager.Attach(mShotBallProcess);
	}

	/// <summary>
	/// The cue has reached the cue ball: it stops, and the spin becomes the ball's torque.
	/// </summary>
	public void ShotEnd()
	{
		if (mShotBallProcess == null)
		{
			return;
		}
		mShotBallProcess.Kill();
		mShotBallProcess = null;

		Quaternion aim = Quaternion.Euler(0, mAimAngle, 0);
		mHandball.GetComponent<BallScript>().Torque = aim * new Vector3(mSpin.x, 0, mSpin.y) * SpinPower;
	}

	/// <summary>
	/// Every ball has stopped: recording ends, and a shot that pocketed a ball is replayed.
	/// </summary>
	public void EndShot(bool replay)
	{
		mRecPreviewProcess.Kill();
		if (replay)
		{
			mPreviewProcess = new PreviewProcess(this, mRuleEventListener);
			mPreviewProcess.SkipButton = SaveData.Instance.Option.drawGuid ? null : skipButton;
			mProcessManager.Attach(mPreviewProcess);
		}
	}

	/// <summary>
	/// Shows the pocketed ball in the shooter's row.
	/// </summary>
	public void ShowPocketedBall(int ballId)
	{
		int row = (int)mCurrentPlayer;
		Vector3 pos = new Vector3(20.0f + 20.0f * mPocketCount[row]++, -40.0f - 40.0f * row, 0);
		PlayerPocketProcess pocket = new PlayerPocketProcess(pos, PocketDrawLayer);
		pocket.Sprite = pocketSprites[ballId];
		mProcessManager.Attach(pocket);
	}

	public void RemoveBall(Transform ball)
	{
		ball.GetComponent<BallScript>().SelfDestroy = true;
		Destroy(ball.gameObject);
	}

	/*
		終了
	*/
	public void EndMatch(ResultType result)
	{
		mPhase = GamePhase.End;
		mResultType = result;
		WinLoseProcess winLose = new WinLoseProcess();
		winLose.BackFilter = backFilter;
		winLose.WinLoseRoot = winLoseRoot;
		winLose.Result = result;
		mProcessManager.Attach(winLose);
	}

	/// <summary>
	/// The mode's record takes the match, the score goes to the leaderboard, and the result
	/// screen opens.
	/// </summary>
	public void CallResult()
	{
		GameData.Instance.vNameDisp_Close(10);

		bool isPlayerWin = (mResultType == ResultType.NormalWin || mResultType == ResultType.FoulWin || mResultType == ResultType.DropWinEight);
		int score = ScoreData.Instance.GetScore(PlayerType.Player);
		RecordData record = SaveData.Instance.Records[GameData.isNineball ? (int)GameMode.Nineball : (int)GameMode.Eightball];
		record.playCount++;
		if (score > record.highScore)
		{
			record.highScore = score;
		}
		if (isPlayerWin)
		{
			record.winCounts[NpcData.EnemyID]++;
		}
		else
		{
			record.loseCounts[NpcData.EnemyID]++;
		}

		JalsatoController.PostScore(score);
		resultSurface.Open(isPlayerWin);
	}

	/*
		ボタン・解説
	*/
	public void PressButton(string buttonName)
	{
		switch (buttonName)
		{
		case "DecideButton":
			EndPut();
			break;
		case "SkipButton":
			mPreviewProcess.Kill();
			break;
		case "PauseButton":
			Pause(true);
			break;
		case "ResumeButton":
			Pause(false);
			break;
		case "Guide":
			CloseGuide();
			break;
		case "RetryButton":
			GameData.SceneChange(GameData.isNineball ? SceneType.Nineball : SceneType.Eightball);
			break;
		case "QuitButton":
			GameData.SceneChange(SceneType.Title);
			break;
		}
	}

	/// <summary>
	/// Pausing freezes the processes and every ball, which keeps its velocities for the resume.
	/// </summary>
	void Pause(bool isPause)
	{
		mProcessManager.IsPause = isPause;
		for (int i = 0; i < GameData.MaxBallNum; i++)
		{
			Transform ball = GameData.GetBallTransform(i);
			if (ball != null)
			{
				ball.GetComponent<BallScript>().IsActive = !isPause;
			}
		}
		if (isPause)
		{
			pauseSurface.Open();
		}
		else
		{
			pauseSurface.Close();
		}
	}

	public void OpenGuide(GuideType type)
	{
		mGuideType = type;
		SetIsDraw(guides[(int)type], true);
	}

	void CloseGuide()
	{
		SetIsDraw(guides[(int)mGuideType], false);
		if (mGuideType == GuideType.Banking)
		{
			StartBankingShot();
		}
		else
		{
			StartPutProcess();
		}
	}

	void SetIsDrawControls(bool isDraw)
	{
		SetIsDraw(spinController, isDraw);
		SetIsDraw(shotController, isDraw);
		SetIsDraw(stabController, isDraw);
		SetIsDraw(aimLine, isDraw);
		SetIsDraw(powerGauge, isDraw);
	}

	static void SetIsDraw(GUISprite sprite, bool isDraw)
	{
		sprite.IsDraw = isDraw;
		sprite.isRestore = isDraw;
		sprite.SetIsDraw(isDraw);
	}
}
