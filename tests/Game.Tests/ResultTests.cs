/*
 * Plays a nine-ball match to its end and checks the result screen. A win updates and saves the
 * record, posts the score, unlocks the next opponent and offers retry. A loss counts a defeat and
 * keeps the earlier high score. Both tests start from MatchTests.StartToBreak, so opponent 5's
 * counts are the ones checked.
 */
using UnityEngine;
using Xunit;

public class ResultTests
{
	[Fact]
	public void WonMatchUpdatesRecordsUnlocksAndRetries()
	{
		Match m = MatchTests.StartToBreak(true);
		m.PlayerShoots();
		// Pocketing the nine on the first shot after the break wins at once, with a score of 1.
		m.Strike(1, MatchTests.At(0, 0), 9);
		m.SkipReplay();
		Match.RunUntil(() => World.Shown(m.result.GetSprite("NextButton")), 900);

		GUISprite board = m.result.GetSprite("BoardBase");
		Assert.Equal(1, World.Cell(board.GetSprite("PlayerScore").GetSprite("PlayerScoreDigit")));
		Assert.Contains("YOUR_LEADERBOARD_ID:1", OpenFeintFacade.submitted);
		// Reloading from storage proves that the counts were written, not only held in memory.
		SaveData.Load();
		RecordData record = SaveData.Instance.Records[(int)GameMode.Nineball];
		Assert.Equal(1, record.playCount);
		Assert.Equal(1, record.highScore);
		Assert.Equal(1, record.winCounts[5]);
		// Beating opponent 5 unlocks Enemy6 only.
		Assert.True(SaveData.Instance.GetIsUnlockedEnemy(GameMode.Nineball, LockedEnemy.Enemy6));
		Assert.False(SaveData.Instance.GetIsUnlockedEnemy(GameMode.Nineball, LockedEnemy.Enemy7));

		// Retry stays hidden until Next is tapped; that tap hands the score to the ranking dialog
		// and swaps Next for Quit.
		Assert.False(World.Shown(m.result.GetSprite("RetryButton")));
		World.Tap(m.result.GetSprite("NextButton"));
		Assert.Equal(1, RankingDialog.lastScore);
		Assert.False(World.Shown(m.result.GetSprite("NextButton")));
		Assert.True(World.Shown(m.result.GetSprite("QuitButton")));
		World.Tap(m.result.GetSprite("RetryButton"));
		Assert.Equal("NineballScene320Android", Engine.loadedLevel);
	}

	[Fact]
	public void LostMatchRaisesLossesAndUnlocksNothing()
	{
		Match m = MatchTests.StartToBreak(true);
		// A high score of 5 set beforehand must survive the loss, since the player scores nothing
		// here.
		SaveData.Instance.Records[0].highScore = 5;
		m.PlayerShoots();
		// A shot that hits nothing is a foul; the computer then pockets the nine and wins.
		m.Strike(0, MatchTests.At(0, 0));
		Match.RunUntil(() => m.scene.CurrentPlayer == PlayerType.Enemy);
		m.Strike(1, MatchTests.At(0, 0), 9);
		m.SkipReplay();
		Match.RunUntil(() => World.Shown(m.result.GetSprite("NextButton")), 900);

		RecordData record = SaveData.Instance.Records[(int)GameMode.Nineball];
		Assert.Equal(1, record.loseCounts[5]);
		Assert.Equal(0, record.winCounts[5]);
		Assert.Equal(5, record.highScore);
		Assert.False(SaveData.Instance.GetIsUnlockedEnemy(GameMode.Nineball, LockedEnemy.Enemy6));
		World.Tap(m.result.GetSprite("NextButton"));
		World.Tap(m.result.GetSprite("QuitButton"));
		Assert.Equal("TitleScene320Android", Engine.loadedLevel);
	}
}
