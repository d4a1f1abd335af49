using UnityEngine;
using Xunit;

public class DuringMatchTests
{
	[Fact]
	public void PauseFreezesProcessesAndBallsAndItsOptionsTakeEffect()
	{
		World.Reset();
		SaveData.Instance.Option.drawGuid = false;
		Match m = Match.Build();
		m.PlayerShoots();
		World.Run(2);
		Transform cueBall = Match.BallAt(0);
		cueBall.rigidbody.velocity = new Vector3(0, 0, 40);

		World.Tap(m.scene.buttons[2]);
		Assert.True(World.Shown(m.pause.GetSprite("PauseBody")));
		Assert.Equal(Vector3.zero, cueBall.rigidbody.velocity);
		Vector3 cue = m.cue.transform.position;
		World.Run(5);
		Assert.Equal(cue, m.cue.transform.position);

		// The options inside the pause menu: music off is heard on the next frame.
		World.Tap(m.pause.GetSprite("PauseBody").GetSprite("OptionButton"));
		World.Tap(m.pause.GetSprite("Option").GetSprite("OptionBoard").GetSprite("BgmOff"));
		World.Run(1);
		Assert.Equal(0f, m.scene.GetComponent<AudioSource>().volume);
		Assert.False(SaveData.Instance.Option.useBgm);
		World.Tap(m.pause.GetSprite("Option").GetSprite("OptionBack"));

		World.Tap(m.pause.GetSprite("PauseBody").GetSprite("ResumeButton"));
		Assert.False(World.Shown(m.pause.GetSprite("PauseBody")));
		Assert.Equal(new Vector3(0, 0, 40), cueBall.rigidbody.velocity);
		World.Run(1);
		Assert.NotEqual(cue, m.cue.transform.position);
	}

	[Fact]
	public void WithTheGuideOnBankingWaitsForTheGuideToClose()
	{
		World.Reset();
		Match m = Match.Build();
		Match.RunUntil(() => World.Shown(m.scene.guides[(int)GuideType.Banking]));
		World.Run(60);
		Assert.False(m.Aiming());
		World.Tap(m.scene.guides[(int)GuideType.Banking]);
		Assert.True(m.Aiming());
		Assert.False(World.Shown(m.scene.guides[(int)GuideType.Banking]));
	}

	[Fact]
	public void AimingLineFollowsItsOption()
	{
		World.Reset();
		SaveData.Instance.Option.drawGuid = false;
		SaveData.Instance.Option.drawLine = false;
		Match m = Match.Build();
		Match.RunUntil(m.Aiming);
		Assert.False(World.Shown(m.scene.aimLine));
		Assert.True(World.Shown(m.scene.powerGauge));
	}
}
