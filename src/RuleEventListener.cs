using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Judges each shot when every ball has stopped, under nine-ball or eight-ball rules
/// (GameData.isNineball), and runs the next step: the result, a foul, the turn kept or passed.
/// </summary>
public class RuleEventListener : IEventListener
{
	private const int PointPerBall = 1;
	private const int EightBall = 8;
	private const int NineBall = 9;
	// 8ボールのグループ
	private const int NoGroup = 0;
	private const int LowGroup = 1;		// 1～7
	private const int HighGroup = 2;	// 9～15

	private GameScene mGameScene;

	private bool mIsShooting;
	private bool mHandballMoved;
	private bool mIsBreakshot;
	private int mFirstHitBall;
	private int mTargetBall;
	private bool[] mOnTable = new bool[GameData.MaxBallNum];
	private List<int> mPocketed = new List<int>();
	private int[] mGroup = new int[2];
	private float[] mBankingDistance = new float[2];

	// 判定結果
	private ResultType mResult;
	private bool mIsFoul;
	private bool mKeepTurn;

	public RuleEventListener(GameScene scene)
	{
		mGameScene = scene;
	}

	public override bool HandleEvent(BaseEventData _event)
	{
		int ident = _event.GetEventType().Ident;
		if (ident == EventCreateTargetBalls.eventType.Ident)
		{
			CreateTargetBalls();
		}
		else if (ident == EventMoveBall.eventType.Ident)
		{
			mHandballMoved |= ((EventMoveBall)_event).BallId == 0;
		}
		else if (ident == EventHitBall.eventType.Ident)
		{
			if (mFirstHitBall < 0)
			{
				mFirstHitBall = ((EventHitBall)_event).BallId;
			}
		}
		else if (ident == EventPocketBall.eventType.Ident)
		{
			int ballId = ((EventPocketBall)_event).BallId;
			if (ballId != 0 && mGameScene.Phase != GamePhase.Banking)
			{
				mGameScene.ShowPocketedBall(ballId);
			}
			// The last moving ball may drop, leaving no ball to report a stop.
			JudgeIfStopped();
		}
		else if (ident == EventStopBall.eventType.Ident)
		{
			JudgeIfStopped();
		}
		else if (ident == EventEndPreview.eventType.Ident)
		{
			mGameScene.ChangeTopCamera();
			NextStep();
		}
		return false;
	}

	public override string GetName()
	{
		return "RuleEventListener";
	}

	/// <summary>
	/// A ball from the scene's prefab, numbered i.
	/// </summary>
	public Transform CreateBall(int i)
	{
		GameObject ball = (GameObject)Object.Instantiate(mGameScene.ballPrefab, mGameScene.tableCenter, Quaternion.identity);
		ball.GetComponent<BallScript>().no = i;
		return ball.transform;
	}

	/// <summary>
	/// Nine-ball racks 1 to 9 in a diamond, the one at the front and the nine in the middle;
	/// eight-ball racks 1 to 15 in a triangle with the eight in the middle.
	/// </summary>
	void CreateTargetBalls()
	{
		int[] rows = GameData.isNineball ? new[] { 1, 2, 3, 2, 1 } : new[] { 1, 2, 3, 4, 5 };
		int centre = GameData.isNineball ? NineBall : EightBall;
		float radius = mGameScene.ballPrefab.GetComponent<SphereCollider>().radius;
		Vector3 foot = mGameScene.tableCenter + new Vector3(0, 0, mGameScene.tableSize.z * 0.25f);
		int slot = 0;
		int next = 1;
		for (int row = 0; row < rows.Length; row++)
		{
			for (int col = 0; col < rows[row]; col++, slot++)
			{
				int no = (slot == 4) ? centre : next++;
				if (no == centre && slot != 4)
				{
					no = next++;
				}
				Vector3 pos = foot + new Vector3((col - (rows[row] - 1) * 0.5f) * radius * 2, 0, row * radius * 1.75f);
				CreateBall(no).position = pos;
			}
		}
		mIsBreakshot = true;
	}

	public bool IsPocketed(int i)
	{
		return mPocketed.Contains(i);
	}

	/// <summary>
	/// The ball the player must hit first: the lowest on the table in nine-ball; in eight-ball
	/// the lowest of the player's group, the eight once the group is cleared, or any but the eight
	/// before groups are given. -1 when there is none.
	/// </summary>
	public int GetTargetBall(PlayerType player)
	{
		int group = mGroup[(int)player];
		for (int i = 1; i < GameData.MaxBallNum; i++)
		{
			if (GameData.GetBallTransform(i) != null && (GameData.isNineball || IsInGroup(i, group)))
			{
				return i;
			}
		}
		return (GameData.isNineball || GameData.GetBallTransform(EightBall) == null) ? -1 : EightBall;
	}

	bool IsInGroup(int ball, int group)
	{
		if (ball == EightBall)
		{
			return false;
		}
		return group == NoGroup || (group == LowGroup) == (ball < EightBall);
	}

	/// <summary>
	/// A shot begins: the ball to hit first and the balls on the table are noted for the judge.
	/// </summary>
	public void StartShot()
	{
		mIsShooting = true;
		mHandballMoved = false;
		mFirstHitBall = -1;
		mTargetBall = GetTargetBall(mGameScene.CurrentPlayer);
		mPocketed.Clear();
		for (int i = 0; i < GameData.MaxBallNum; i++)
		{
			mOnTable[i] = GameData.GetBallTransform(i) != null;
		}
	}

	void JudgeIfStopped()
	{
		if (mIsShooting && mHandballMoved && IsAllStopped())
		{
			Judge();
		}
	}

	bool IsAllStopped()
	{
		for (int i = 0; i < GameData.MaxBallNum; i++)
		{
			Transform ball = GameData.GetBallTransform(i);
			if (ball != null && ball.rigidbody.velocity.sqrMagnitude > ball.GetComponent<BallScript>().stopSpeed)
			{
				return false;
			}
		}
		return true;
	}

	void Judge()
	{
		mIsShooting = false;
		PlayerType shooter = mGameScene.CurrentPlayer;

		// 落ちたボールは台から消えたもの
		for (int i = 0; i < GameData.MaxBallNum; i++)
		{
			if (mOnTable[i] && GameData.GetBallTransform(i) == null)
			{
				mPocketed.Add(i);
			}
		}

		if (mGameScene.Phase == GamePhase.Banking)
		{
			mGameScene.EndShot(false);
			JudgeBanking(shooter);
			return;
		}

		bool isCleared = !GameData.isNineball && mTargetBall == EightBall;
		mIsFoul = IsPocketed(0) || mFirstHitBall < 0 || mFirstHitBall != mTargetBall && (GameData.isNineball || isCleared || !IsInGroup(mFirstHitBall, mGroup[(int)shooter]));
		mResult = ResultType.None;
		bool isPlayer = shooter == PlayerType.Player;

		if (GameData.isNineball)
		{
			if (IsPocketed(NineBall))
			{
				if (mIsFoul)
				{
					mResult = isPlayer ? ResultType.FoulLose : ResultType.FoulWin;
				}
				else
				{
					mResult = isPlayer ? ResultType.NormalWin : ResultType.NormalLose;
				}
			}
		}
		else
		{
			if (IsPocketed(EightBall))
			{
				if (!isCleared)
				{
					mResult = isPlayer ? ResultType.DropLoseEight : ResultType.DropWinEight;
				}
				else if (mIsFoul)
				{
					mResult = isPlayer ? ResultType.FoulLose : ResultType.FoulWin;
				}
				else
				{
					mResult = isPlayer ? ResultType.NormalWin : ResultType.NormalLose;
				}
			}
			else if (!mIsFoul && !mIsBreakshot && mGroup[(int)shooter] == NoGroup)
			{
				AssignGroup(shooter);
			}
		}

		int pocketedTargets = mPocketed.Count - (IsPocketed(0) ? 1 : 0);
		if (!mIsFoul)
		{
			ScoreData.Instance.AddScore(shooter, pocketedTargets * PointPerBall);
		}
		mKeepTurn = !mIsFoul && PocketedOwnBall(shooter);
		mIsBreakshot = false;

		mGameScene.EndShot(mPocketed.Count > 0);
		if (mPocketed.Count == 0)
		{
			NextStep();
		}
	}

	/// <summary>
	/// Any ball keeps the turn in nine-ball; in eight-ball one of the shooter's group, or any but
	/// the eight before groups are given.
	/// </summary>
	bool PocketedOwnBall(PlayerType shooter)
	{
		foreach (int ball in mPocketed)
		{
			if (ball != 0 && (GameData.isNineball || IsInGroup(ball, mGroup[(int)shooter])))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Balls of one kind only give the shooter that group, and the other player the other.
	/// </summary>
	void AssignGroup(PlayerType shooter)
	{
		int low = 0;
		int high = 0;
		foreach (int ball in mPocketed)
		{
			if (ball > 0 && ball < EightBall) low++;
			if (ball > EightBall) high++;
		}
		if ((low > 0) == (high > 0))
		{
			return;
		}
		mGroup[(int)shooter] = (low > 0) ? LowGroup : HighGroup;
		mGroup[1 - (int)shooter] = (low > 0) ? HighGroup : LowGroup;
	}

	/// <summary>
	/// Each player banks once; the ball that stopped nearer the head cushion breaks.
	/// </summary>
	void JudgeBanking(PlayerType shooter)
	{
		mBankingDistance[(int)shooter] = mGameScene.EndBankingShot();
		if (shooter == PlayerType.Player)
		{
			mGameScene.ChangePlayer(PlayerType.Enemy);
			return;
		}
		mGameScene.Phase = GamePhase.BankingEnd;
		bool playerWins = mBankingDistance[(int)PlayerType.Player] <= mBankingDistance[(int)PlayerType.Enemy];
		mGameScene.ChangePlayer(playerWins ? PlayerType.Player : PlayerType.Enemy);
	}

	void NextStep()
	{
		if (mResult != ResultType.None)
		{
			mGameScene.EndMatch(mResult);
		}
		else if (mIsFoul)
		{
			mGameScene.Foul();
		}
		else if (mKeepTurn)
		{
			mGameScene.StartTurn();
		}
		else
		{
			mGameScene.ChangePlayer(mGameScene.OtherPlayer());
		}
	}
}
