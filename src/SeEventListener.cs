/// <summary>
/// 効果音のイベントリスナー: plays each EventPlaySe through GameData.
/// </summary>
public class SeEventListener : IEventListener
{
	public override bool HandleEvent(BaseEventData _event)
	{
		GameData.Instance.vSE_Play(((EventPlaySe)_event).seNo);
		return true;
	}

	public override string GetName()
	{
		return "SeEventListener";
	}
}
