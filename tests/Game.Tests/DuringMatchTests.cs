/*
 * Match-scene tests of play during a turn, driven frame by frame. Pausing and resuming freeze and
 * restore the balls and the cue, and a music option set in the pause menu takes effect. A shown
 * guide holds back aiming until it is tapped. The aim-line option is followed. The angle, spin and
 * zoom controls act on the cue, on the cue ball's torque and on the top camera.
 */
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

		// buttons[2] is the PauseButton, going by the order of Match.Build's list.
		World.Tap(m.scene.buttons[2]);
		Assert.True(World.Shown(m.pause.GetSprite("PauseBody")));
		// Pausing zeroes the cue ball's velocity, and resuming puts the same 40 back (checked
		// below).
		Assert.Equal(Vector3.zero, cueBall.rigidbody.velocity);
		Vector3 cue = m.cue.transform.position;
		// Five paused frames leave the cue where it was.
		World.Run(5);
		Assert.Equal(cue, m.cue.transform.position);

		// The options inside the pause menu: music off is heard on the next frame.
		Assert.Equal(0.3f, m.scene.GetComponent<AudioSource>().volume);
		World.Tap(m.pause.GetSprite("PauseBody").GetSprite("OptionButton"));
		World.Tap(m.pause.GetSprite("Option").GetSprite("OptionBoard").GetSprite("BgmOff"));
		World.Run(1);
		Assert.Equal(0f, m.scene.GetComponent<AudioSource>().volume);
		Assert.False(SaveData.Instance.Option.useBgm);
		World.Tap(m.pause.GetSprite("Option").GetSprite("OptionBack"));

		World.Tap(m.pause.GetSprite("PauseBody").GetSprite("ResumeButton"));
		Assert.False(World.Shown(m.pause.GetSprite("PauseBody")));
		Assert.Equal(new Vector3(0, 0, 40), cueBall.rigidbody.velocity);
		// One frame after resuming, the cue moves again.
		World.Run(1);
		Assert.NotEqual(cue, m.cue.transform.position);
	}

	[Fact]
	public void WithTheGuideOnBankingWaitsForTheGuideToClose()
	{
		World.Reset();
		Match m = Match.Build();
		Match.RunUntil(() => World.Shown(m.scene.guides[(int)GuideType.Banking]));
		// Sixty more frames with the guide still shown do not start aiming; only the tap does
		// that.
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
		// With the line option off, only the aim line stays hidden, while the power gauge still
		// shows.
		Assert.False(World.Shown(m.scene.aimLine));
		Assert.True(World.Shown(m.scene.powerGauge));
	}

	[Fact]
	public void ControlsTurnTheCueSetTheSpinAndZoom()
	{
		Match m = MatchTests.StartToBreak(true);
		Match.RunUntil(m.Aiming);
		Transform cueBall = Match.BallAt(0);
		// The third argument is the number of decimal places compared.
		Assert.Equal(cueBall.position.x, m.cue.transform.position.x, 3);

		// Dragging the cue-angle control 40 pixels right turns the aim 20 degrees clockwise.
		Vector3 spin = m.Ui("SpinController").transform.position + new Vector3(0, Screen.height, 0);
		// Press, drag and release each take one frame. Sprite positions are turned into mouse
		// positions by adding Screen.height to y, as PlayerShoots does.
		Input.mousePosition = spin;
		Input.mouseButton = true;
		Engine.Step(World.Frame);
		Input.mousePosition = spin + new Vector3(40, 0, 0);
		Engine.Step(World.Frame);
		Input.mouseButton = false;
		Engine.Step(World.Frame);
		Assert.True(m.cue.transform.position.x < cueBall.position.x);

		// Striking the ball right of centre: side spin, turned with the aim.
		StabControlSprite stab = m.scene.stabController;
		Vector3 icon = stab.iconSprite.transform.position;
		// Pressing 10 pixels right of the control's centre moves the strike-point icon.
		Input.mousePosition = stab.transform.position + new Vector3(10, Screen.height, 0);
		Input.mouseButton = true;
		Engine.Step(World.Frame);
		Input.mouseButton = false;
		Engine.Step(World.Frame);
		Assert.NotEqual(icon, stab.iconSprite.transform.position);

		World.Tap(m.scene.zoomBar);
		// A single tap on the zoom bar sets the top camera to 45 degrees.
		Assert.Equal(45f, m.scene.topCamera.fieldOfView, 3);

		m.PlayerShoots();
		m.WaitStroke();
		Engine.Trigger(cueBall.GetComponent<SphereCollider>(), m.cue.GetComponent<BoxCollider>());
		Vector3 torque = cueBall.GetComponent<BallScript>().Torque;
		// Torque is read after the cue's trigger and before the ball is hit.
		Assert.True(torque.x > 20 && torque.z < 0);
		m.Hit(1, MatchTests.At(0, 0));

		// The next turn puts the strike-point icon back.
		Match.RunUntil(() => m.scene.CurrentPlayer == PlayerType.Enemy);
		World.Run(1);
		Assert.Equal(icon, stab.iconSprite.transform.position);
	}
}
