/*
 * Two event payloads that mark the end of a fade-in and of a fade-out; each returns one shared
 * static event type.
 */
using UnityEngine;

// フェードイン終了イベント
public class EventFadeInEnd : BaseEventData
{
	public static EventType eventType = new EventType( "fade_in_end" );
	public override EventType GetEventType()
	{
		return eventType;
	}
}

// フェードアウト終了イベント
public class EventFadeOutEnd : BaseEventData
{
	public static EventType eventType = new EventType( "fade_out_end" );
	public override EventType GetEventType()
	{
		return eventType;
	}
}
