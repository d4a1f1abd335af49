using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// Writes "name:type" into a list that all the recorders share, so one list shows the order of
	/// delivery across listeners. Returning consume as true stops the event from reaching later
	/// listeners.
	/// </summary>
	class Recorder : IEventListener
	{
		public List<string> seen;
		public string name;
		public bool consume;
		public override bool HandleEvent(BaseEventData _event)
		{
			seen.Add(name + ":" + _event.GetEventType().Name);
			return consume;
		}
		public override string GetName() { return name; }
	}

	[Fact]
	public void EventManagerDeliversInOrderStopsAtConsumerQueuesAndClears()
	{
		World.Reset();
		List<string> seen = new List<string>();
		EventManager manager = EventManager.Instance;
		manager.AddListener(new Recorder { seen = seen, name = "a" }, EventShotEnd.eventType);
		manager.AddListener(new Recorder { seen = seen, name = "b", consume = true }, EventShotEnd.eventType);
		manager.AddListener(new Recorder { seen = seen, name = "c" }, EventShotEnd.eventType);
		manager.AddListener(new Recorder { seen = seen, name = "d" }, EventStopBall.eventType);

		// Delivery follows the order of AddListener: a, then b, which consumes the event. So c
		// never sees it, d is on another event type, and the call returns true.
		Assert.True(manager.TriggerEvent(new EventShotEnd()));
		Assert.Equal(new[] { "a:shot_end", "b:shot_end" }, seen);

		seen.Clear();
		// A queued event is held until Tick delivers it.
		manager.QueueEvent(new EventStopBall());
		Assert.Empty(seen);
		manager.Tick();
		Assert.Equal(new[] { "d:stop_ball" }, seen);

		seen.Clear();
		manager.QueueEvent(new EventStopBall());
		// Clear drops both the queued event and every listener. Tick then delivers nothing, and
		// TriggerEvent with no listener returns false.
		manager.Clear();
		manager.Tick();
		Assert.False(manager.TriggerEvent(new EventShotEnd()));
		Assert.Empty(seen);
	}

	[Fact]
	public void ProcessChainAttachesEachNextWhenTheOneBeforeDies()
	{
		World.Reset();
		ProcessManager manager = new ProcessManager();
		WaitProcess first = new WaitProcess(0.1f);
		WaitProcess second = new WaitProcess(0.1f);
		first.Next = second;
		manager.Attach(first);

		// Three frames are enough for the first 0.1 second wait to end.
		for (int i = 0; i < 3; i++)
		{
			Engine.Step(World.Frame);
			manager.UpdateProcesses();
		}
		Assert.True(first.IsDead);
		Assert.False(second.Attached);
		// The next process is attached on the update after its predecessor dies, not on the same
		// one.
		manager.UpdateProcesses();
		Assert.True(second.Attached);
		Assert.False(first.Attached);

		manager.IsPause = true;
		// While the manager is paused, ten frames pass and the second wait does not end. After
		// unpausing, five frames end it and leave the manager empty.
		for (int i = 0; i < 10; i++)
		{
			Engine.Step(World.Frame);
			manager.UpdateProcesses();
		}
		Assert.False(second.IsDead);
		manager.IsPause = false;
		for (int i = 0; i < 5; i++)
		{
			Engine.Step(World.Frame);
			manager.UpdateProcesses();
		}
		Assert.False(manager.HasProcesses());
	}

	[Fact]
	public void SpriteTreeUnlinksAChildAndTakesItBack()
	{
		World.Reset();
		GUISprite root = World.Sprite("Root", null);
		GUISprite a = World.Sprite("A", root);
		GUISprite b = World.Sprite("B", root);
		GUISprite c = World.Sprite("C", root);
		World.Run(1);
		// Siblings are linked in the order they were added, so C's previous sprite is B.
		Assert.Same(b, c.PrevSprite);

		root.RemoveSprite(b);
		Assert.False(root.FindSprite(b));
		// Removing B joins its neighbours A and C directly.
		Assert.Same(c, a.NextSprite);
		root.AddSprite(b);
		root.RemoveSprite(a);
		root.RemoveSprite(c);
		// B, added again, stays findable after both of its former neighbours are removed.
		Assert.True(root.FindSprite(b));
	}

	[Fact]
	public void SaveDataRoundTripsAndStartsFromDefaults()
	{
		World.Reset();
		SaveData data = SaveData.Instance;
		Assert.True(data.Option.useBgm && data.Option.drawGuid);
		Assert.Equal(0, data.Records[1].playCount);
		Assert.False(data.GetIsUnlockedEnemy(GameMode.Nineball, LockedEnemy.Enemy6));

		data.Option.useSe = false;
		data.Records[0].highScore = 7;
		data.Records[1].winCounts[5] = 2;
		// With isNineball false, the unlock is recorded for eight-ball only, as the last two
		// asserts check.
		GameData.isNineball = false;
		data.SetUnlockedEnemy(LockedEnemy.Enemy7);
		data.Save();

		SaveData.Load();
		SaveData loaded = SaveData.Instance;
		Assert.NotSame(data, loaded);
		Assert.False(loaded.Option.useSe);
		Assert.True(loaded.Option.drawLine);
		Assert.Equal(7, loaded.Records[0].highScore);
		Assert.Equal(2, loaded.Records[1].winCounts[5]);
		Assert.True(loaded.GetIsUnlockedEnemy(GameMode.Eightball, LockedEnemy.Enemy7));
		Assert.False(loaded.GetIsUnlockedEnemy(GameMode.Nineball, LockedEnemy.Enemy7));
	}
}
