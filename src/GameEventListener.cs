/*
 * Passes events to GameScene by matching the event type's Ident against each event class's static
 * type, casting to read fields where needed. Only button presses and touch-controller events are
 * consumed; the others return false, so later listeners of those types still receive them.
 */
using UnityEngine;

/// <summary>
/// ゲームで使用するイベントリスナー
/// </summary>
public class GameEventListener : IEventListener
{
	private GameScene mGameScene;

	public GameEventListener(GameScene scene)
	{
		mGameScene = scene;
	}

	public override bool HandleEvent(BaseEventData _event)
	{
		int ident = _event.GetEventType().Ident;
		if (ident == EventPressButton.eventType.Ident)
		{
			mGameScene.PressButton(((EventPressButton)_event).buttonName);
			return true;
		}
		else if (ident == EventTouchController.eventType.Ident)
		{
			mGameScene.TouchController((EventTouchController)_event);
			return true;
		}
		else if (ident == EventShotEnd.eventType.Ident)
		{
			mGameScene.ShotEnd();
		}
		else if (ident == EventPlayerChange.eventType.Ident)
		{
			mGameScene.StartTurn();
		}
		else if (ident == EventGuide.eventType.Ident)
		{
			mGameScene.OpenGuide(((EventGuide)_event).Id);
		}
		else if (ident == EventCallResult.eventType.Ident)
		{
			mGameScene.CallResult();
		}
		return false;
	}

	public override string GetName()
	{
		return "GameEventListener";
	}
}
