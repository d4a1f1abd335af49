/// <summary>
/// イベントの基底クラス
/// </summary>
public abstract class BaseEventData
{
	public abstract EventType GetEventType();
}
