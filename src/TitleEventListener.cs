/*
 * Forwards title-scene events to the TitleScene it was built with, matching each event on its type
 * Ident. Fade-out end enables touch, and also calls Activated when GameData.isActivated is set.
 * Fade-in end changes the scene, and a button press passes the button name to PressButton.
 * Activated and interrupted events call the matching scene methods. Only fade-in end and button
 * presses return true, and every other path returns false.
 */
using UnityEngine;

/// <summary>
/// タイトルで使用するイベントリスナー
/// </summary>
public class TitleEventListener : IEventListener
{
	/// <summary>
	/// タイトルシーン
	/// </summary>
	private TitleScene mTitleScene;
	
	/// <summary>
	///  コンストラクタ
	/// </summary>
	/// <param name="scene">タイトルシーン</param>
	public TitleEventListener(TitleScene scene)
	{
		// タイトルシーン
		mTitleScene = scene;
	}
	
	/// <summary>
	/// イベントを処理する
	/// </summary>
	/// <param name="event">発生したイベント</param>
	/// <returns>イベント処理の終了（true：終了）（false：未処理）</returns>
	public override bool HandleEvent(BaseEventData _event)
	{
		if(	_event.GetEventType().Ident == EventFadeOutEnd.eventType.Ident)
		{
			mTitleScene.IsActiveTouch = true;
			
			if(GameData.isActivated)
			{
				mTitleScene.Activated();
			}

			return false;
		}
		else if(_event.GetEventType().Ident == EventFadeInEnd.eventType.Ident)
		{
			mTitleScene.SceneChange();
			
			return true;
		}
		else if(_event.GetEventType().Ident == EventPressButton.eventType.Ident)
		{
			EventPressButton button = (EventPressButton)_event;
			mTitleScene.PressButton(button.buttonName);
			
			return true;
		}
		else if(_event.GetEventType().Ident == EventActivated.eventType.Ident)
		{
			mTitleScene.Activated();
		}
		else if(_event.GetEventType().Ident == EventInterrupted.eventType.Ident)
		{
			mTitleScene.Interrupted();
		}
		return false;	// イベントは処理しない
	}

	#region IEventListener members

	/// <summary>
	/// Gets the name.
	/// </summary>
	/// <returns>The name.</returns>
	public override string GetName()
	{
		return "TitleEventListener";
	}

	#endregion
}
