/// <summary>
/// イベントリスナーの基底クラス
/// </summary>
public abstract class IEventListener
{
	/// <summary>
	/// Returns true when the listener consumes the event, so no later listener receives it.
	/// </summary>
	public abstract bool HandleEvent(BaseEventData _event);

	public abstract string GetName();
}
