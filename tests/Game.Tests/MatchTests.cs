using UnityEngine;
using Xunit;

public class MatchTests
{
	static Vector3 At(float x, float z) { return new Vector3(x, 23.00968f, z); }

	/// <summary>Both bank, the player's ball nearer the head cushion: the player breaks.</summary>
	static Match StartToBreak(bool nineball)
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
		Match.RunUntil(() => World.Shown(m.Ui("WinLoseRoot").GetSprite("NormalWin")), 900);
		Assert.Contains("SE/se_15", Engine.sounds);
		Match.RunUntil(() => World.Shown(m.result.GetSprite("BoardBase")), 900);
		Assert.Equal(1, SaveData.Instance.Records[0].winCounts[5]);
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
