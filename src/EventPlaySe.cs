/*
 * Event payload carrying a sound effect number; every instance reports the same static event type,
 * so listeners can match it.
 */
using UnityEngine;

// 音楽再生イベント
public class EventPlaySe : BaseEventData
{
/*--------------------------------------------------------------------------------------------------
 	メンバ変数宣言
--------------------------------------------------------------------------------------------------*/
	public int seNo;
	
	public static EventType eventType = new EventType( "play_se" );
	public override EventType GetEventType()
	{
		return eventType;
	}
}
