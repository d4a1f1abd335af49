using UnityEngine;
using Xunit;

public class MatchTests
{
	public static Vector3 At(float x, float z) { return new Vector3(x, 23.00968f, z); }

	/// <summary>Both bank, the player's ball nearer the head cushion: the player breaks.</summary>
	public static Match StartToBreak(bool nineball)
	{
		World.Reset();
		GameData.isNineball = nineball;
		SaveData.Instance.Option.drawGuid = false;
		NpcData.EnemyID = 5;
		Match m = Match.Build();
		m.PlayerShoots();
		m.Strike(0, At(-25, -90));
		m.Strike(0, At(25, -60));
		Match.RunUntil(() => World.Shown(m.scene.decideButton));
		Assert.Equal(PlayerType.Player, m.scene.CurrentPlayer);

		// The cue ball is placed behind the head string, then the placing is decided.
		Input.mousePosition = new Vector3(160, 160, 0);
		Input.mouseButton = true;
		Engine.Step(World.Frame);
		Input.mouseButton = false;
		Engine.Step(World.Frame);
		Assert.Equal(-80, Match.BallAt(0).position.z, 2);
		World.Tap(m.scene.decideButton);
		return m;
	}

	[Fact]
	public void NineballMatchRunsFromBankingToTheWinner()
	{
		Match m = StartToBreak(true);
		Assert.Equal(9, CountBalls());

		// The break pockets the two after hitting the one: the turn is kept, after the replay.
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 2);
		Match.RunUntil(() => World.Shown(m.scene.skipButton));
		Assert.Equal(m.scene.previewCameras[1], m.scene.CurrentCamera);
		Assert.True(m.Ui("Pocket2").IsDraw);
		// On a 60 fps display the replay still shows one recorded frame in two.
		int recorded = GameData.mBallPositionQueue[0].Count;
		for (int i = 0; i < 4; i++)
		{
			Engine.Step(1f / 60f);
		}
		Assert.Equal(recorded - 2, GameData.mBallPositionQueue[0].Count);
		World.Tap(m.scene.skipButton);
		Assert.Equal(1, ScoreData.Instance.GetScore(PlayerType.Player));

		// Hitting the three first is a foul: the computer gets ball in hand and shoots.
		m.PlayerShoots();
		m.Strike(3, At(0, 10));
		Match.RunUntil(() => World.Shown(m.scene.foulSprite));
		Match.RunUntil(() => m.scene.CurrentPlayer == PlayerType.Enemy);
		m.Strike(1, At(0, 20));

		// The player pockets the nine in a legal shot and wins.
		m.PlayerShoots();
		m.Strike(1, At(0, 30), 9);
		Match.RunUntil(() => m.Shows("NormalWin"), 900);
		Assert.Contains("SE/se_15", Engine.sounds);
		Match.RunUntil(() => World.Shown(m.result.GetSprite("BoardBase")), 900);
		Assert.Equal(1, SaveData.Instance.Records[0].winCounts[5]);
	}

	[Fact]
	public void NineballFoulsGiveBallInHandAndTheNineInAFoulLoses()
	{
		Match m = StartToBreak(true);

		// Nothing hit: the computer gets ball in hand.
		m.PlayerShoots();
		m.Strike(0, At(0, 0));
		Match.RunUntil(() => World.Shown(m.scene.foulSprite));
		Match.RunUntil(() => m.scene.CurrentPlayer == PlayerType.Enemy);
		Assert.Equal(0, ScoreData.Instance.GetScore(PlayerType.Player));

		// The computer scratches while pocketing the two: no score, the player places the cue ball anywhere.
		m.Strike(1, At(0, 0), 2, 0);
		Match.RunUntil(() => World.Shown(m.scene.decideButton), 900);
		Assert.Equal(PlayerType.Player, m.scene.CurrentPlayer);
		Assert.Equal(0, ScoreData.Instance.GetScore(PlayerType.Enemy));
		// Decide tapped on the frame it appears.
		World.Tap(m.scene.decideButton);
		Assert.True(m.Aiming());
		Assert.NotNull(Match.BallAt(0));

		// The three hit first, and the nine drops: a foul that loses.
		m.PlayerShoots();
		m.Strike(3, At(0, 0), 9);
		m.SkipReplay();
		Match.RunUntil(() => m.Shows("FoulLose"));
	}

	[Fact]
	public void EightballMatchAssignsGroupsAndEndsOnTheEight()
	{
		Match m = StartToBreak(false);
		Assert.Equal(15, CountBalls());

		// The break pockets a low ball: the turn is kept, but no group is given on the break.
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 2);
		m.SkipReplay();
		// Low balls only: the player takes 1 to 7, and clears them in this shot.
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 1, 3, 4, 5, 6, 7);
		m.SkipReplay();
		Assert.Equal(7, ScoreData.Instance.GetScore(PlayerType.Player));

		m.PlayerShoots();
		m.Strike(8, At(0, 0), 8);
		m.SkipReplay();
		Match.RunUntil(() => m.Shows("NormalWin"));
	}

	[Fact]
	public void BankingBallThatDropsIsFarthest()
	{
		World.Reset();
		SaveData.Instance.Option.drawGuid = false;
		Match m = Match.Build();
		m.PlayerShoots();
		m.Strike(0, At(0, 0), 0);
		// The computer banks, its ball stays on the table, and it breaks.
		Match.RunUntil(() => m.scene.CurrentPlayer == PlayerType.Enemy);
		m.Strike(0, At(25, -60));
		Match.RunUntil(() => m.scene.Phase == GamePhase.Game && Match.BallAt(9) != null);
		Assert.Equal(PlayerType.Enemy, m.scene.CurrentPlayer);
		m.WaitStroke();
	}

	[Fact]
	public void EightballTurnPassesWhenOnlyTheOtherGroupDrops()
	{
		Match m = StartToBreak(false);
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 2);
		m.SkipReplay();
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 1);
		m.SkipReplay();
		// On the low group, a legal hit drops only the twelve.
		m.PlayerShoots();
		m.Strike(3, At(0, 0), 12);
		m.SkipReplay();
		Match.RunUntil(() => m.scene.CurrentPlayer == PlayerType.Enemy);
	}

	[Fact]
	public void EightballWrongFirstHitAndTheEightsEndings()
	{
		// The player takes the high group; hitting a low ball first is then a foul.
		Match m = StartToBreak(false);
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 2);
		m.SkipReplay();
		m.PlayerShoots();
		m.Strike(9, At(0, 0), 10);
		m.SkipReplay();
		m.PlayerShoots();
		m.Strike(1, At(0, 0));
		Match.RunUntil(() => World.Shown(m.scene.foulSprite));
		// The computer, on the low group, drops the eight early: the player wins.
		Match.RunUntil(() => m.scene.CurrentPlayer == PlayerType.Enemy);
		m.Strike(1, At(0, 0), 8);
		m.SkipReplay();
		Match.RunUntil(() => m.Shows("DropWinEight"));

		// The eight on the break, before any group is cleared, loses.
		m = StartToBreak(false);
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 8);
		m.SkipReplay();
		Match.RunUntil(() => m.Shows("DropLoseEight"));

		// The eight with the cue ball once the group is cleared is a foul that loses.
		m = StartToBreak(false);
		m.PlayerShoots();
		m.Strike(1, At(0, 0), 2);
		m.SkipReplay();
		m.PlayerShoots();
		m.Strike(9, At(0, 0), 9, 10, 11, 12, 13, 14, 15);
		m.SkipReplay();
		m.PlayerShoots();
		m.Strike(8, At(0, 0), 8, 0);
		m.SkipReplay();
		Match.RunUntil(() => m.Shows("FoulLose"));
	}

	static int CountBalls()
	{
		int count = 0;
		for (int i = 1; i < GameData.MaxBallNum; i++)
		{
			if (Match.BallAt(i) != null) count++;
		}
		return count;
	}
}
