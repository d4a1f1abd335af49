/*
 * Data objects for the game's events: each class owns one static EventType, so every instance
 * reports the same type and EventManager finds its listeners by that Ident; listeners compare
 * Idents, then cast to read the fields the sender filled in.
 */
using UnityEngine;

// ボールが動き出したイベント
public class EventMoveBall : BaseEventData
{
	/// <summary>
	/// RuleEventListener counts a shot as under way only once ball 0, the cue ball, moves.
	/// </summary>
	public int BallId;
	public static EventType eventType = new EventType( "move_ball" );
	public override EventType GetEventType() { return eventType; }
}

// 手玉が最初に当たったボールのイベント
public class EventHitBall : BaseEventData
{
	/// <summary>
	/// RuleEventListener keeps only the first of these per shot, to judge a foul on the wrong ball.
	/// </summary>
	public int BallId;
	public static EventType eventType = new EventType( "hit_ball" );
	public override EventType GetEventType() { return eventType; }
}

// ポケットイベント
public class EventPocketBall : BaseEventData
{
	/// <summary>
	/// Each pocketing also makes RuleEventListener check whether all balls stopped, since the last
	/// moving ball may drop.
	/// </summary>
	public int BallId;
	public static EventType eventType = new EventType( "pocket_ball" );
	public override EventType GetEventType() { return eventType; }
}

// ボール停止イベント
public class EventStopBall : BaseEventData
{
	public int BallId;
	public static EventType eventType = new EventType( "stop_ball" );
	public override EventType GetEventType() { return eventType; }
}

// クッションイベント
public class EventCushionBall : BaseEventData
{
	public int BallId;
	public static EventType eventType = new EventType( "cushion_ball" );
	public override EventType GetEventType() { return eventType; }
}

// ショット終了イベント
public class EventShotEnd : BaseEventData
{
	public static EventType eventType = new EventType( "shot_end" );
	public override EventType GetEventType() { return eventType; }
}

// リプレイ開始イベント
public class EventBeingShot : BaseEventData
{
	public static EventType eventType = new EventType( "being_shot" );
	public override EventType GetEventType() { return eventType; }
}

// リプレイ終了イベント
public class EventEndPreview : BaseEventData
{
	public static EventType eventType = new EventType( "end_preview" );
	public override EventType GetEventType() { return eventType; }
}

// プレイヤー交代イベント
public class EventPlayerChange : BaseEventData
{
	public static EventType eventType = new EventType( "player_change" );
	public override EventType GetEventType() { return eventType; }
}

// リザルト呼び出しイベント
public class EventCallResult : BaseEventData
{
	public static EventType eventType = new EventType( "call_result" );
	public override EventType GetEventType() { return eventType; }
}

// 的球生成イベント
public class EventCreateTargetBalls : BaseEventData
{
	public static EventType eventType = new EventType( "create_target_balls" );
	public override EventType GetEventType() { return eventType; }
}

// 解説イベント
public class EventGuide : BaseEventData
{
	/// <summary>
	/// Indexes GameScene.guides, so its order follows GuideType.
	/// </summary>
	public GuideType Id;
	public static EventType eventType = new EventType( "guide" );
	public override EventType GetEventType() { return eventType; }
}

// スピンアイコンリセットイベント
public class EventStabReset : BaseEventData
{
	public static EventType eventType = new EventType( "stab_reset" );
	public override EventType GetEventType() { return eventType; }
}

// タッチコントローラーイベント
public class EventTouchController : BaseEventData
{
	/// <summary>
	/// For the stab control this is the spin; for the shot control the power is its y minus
	/// NowPosition's y, times 0.05: a difference of 100 gives 5.
	/// </summary>
	public Vector3 FirstPosition;
	public Vector3 NowPosition;
	/// <summary>
	/// The spin control turns the aim by NowPosition.x minus this x, times 0.5 degrees: 10 pixels
	/// give 5 degrees.
	/// </summary>
	public Vector3 PrevPosition;
	/// <summary>
	/// For the shot control, Began starts a shot, Moved sets its power, and any other phase shoots.
	/// </summary>
	public TouchPhase Phase;
	public static EventType eventType = new EventType( "touch_controller" );
	public override EventType GetEventType() { return eventType; }
}
