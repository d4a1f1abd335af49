/*
 * Event payload carrying a button name; every instance reports the same static event type, so
 * listeners can match a press.
 */
using UnityEngine;

// ボタン押下イベント
public class EventPressButton : BaseEventData
{
/*--------------------------------------------------------------------------------------------------
 	メンバ変数宣言
--------------------------------------------------------------------------------------------------*/
	public string buttonName;
	
	public static EventType eventType = new EventType( "press_button" );
	public override EventType GetEventType()
	{
		return eventType;
	}
}
