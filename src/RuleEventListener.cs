using UnityEngine;

public class RuleEventListener : IEventListener
{
	public Transform CreateBall(int i) { return null; }
	public override bool HandleEvent(BaseEventData _event) { return false; }
	public override string GetName() { return "RuleEventListener"; }
}
