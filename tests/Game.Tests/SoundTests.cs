using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void BallCollisionPlaysItsSoundThroughAOneShotThatEnds()
	{
		Match m = MatchTests.StartToBreak(true);
		Engine.sounds.Clear();
		Engine.Collide(Match.BallAt(1).gameObject, Match.BallAt(2).gameObject);
		World.Run(1);
		// Each ball of the pair reports the contact, as the physics engine tells both.
		Assert.Equal(new[] { "SE/se_12", "SE/se_12" }, Engine.sounds);
		Assert.NotNull(GameObject.Find("OneShot(Clone)"));
		World.Run(30);
		Assert.Null(GameObject.Find("OneShot(Clone)"));
		// Once both one-shots end, the play counter sPlayNumSE is back to zero.
		Assert.Equal(0, GameData.Instance.sPlayNumSE);
	}

	[Fact]
	public void OneShotKeepsItsLimits()
	{
		World.Reset();
		GameData data = World.Data();
		World.Run(1);

		for (int i = 0; i < 9; i++)
		{
			data.vSE_Play(5);
		}
		data.vSE_Play(10);
		data.vSE_Play(0);
		World.Run(1);
		// Eleven requests in one frame give eight sounds, so the count is capped there.
		Assert.Equal(8, Engine.sounds.Count);
		World.Run(30);

		// The break shot's hit sounds wait while one plays.
		Engine.sounds.Clear();
		data.vSE_Play(10);
		World.Run(1);
		data.vSE_Play(11);
		data.vSE_Play(17);
		World.Run(1);
		Assert.Equal(new[] { "SE/se_10" }, Engine.sounds);
		World.Run(30);

		SaveData.Instance.Option.useSe = false;
		data.vSE_Play(3);
		World.Run(1);
		// With useSe off, the request adds nothing to the played sounds.
		Assert.Equal(new[] { "SE/se_10" }, Engine.sounds);
	}
}
