using UnityEngine;

/// <summary>
/// アバター.
/// </summary>
public class AvatarEventListener : IEventListener
{
	/// <summary>
	/// テクスチャグループ.
	/// </summary>
	private AvatarSprite mTargetAvatar;

	public AvatarEventListener ()
	{
	}

	/// <summary>
	/// ターゲットのアバプロを設定します.
	/// </summary>
	/// <value>The target.</value>
	public AvatarSprite Target {
		set {
			mTargetAvatar = value; 
		}
	}

	/// <summary>
	/// イベントハンドラ.
	/// </summary>
	/// <returns><c>true</c>イベントの継続をしない,  <c>false</c>イベントの継続をする</returns>
	/// <param name="_event">Event.</param>
	public override bool HandleEvent (BaseEventData _event)
	{
		// 更新完了
		if (_event.GetEventType ().Ident == EventAvatarLoaded.eventType.Ident) {
			// Target must be set before a loaded event arrives; the shared avatar texture is
			// applied as is.
			mTargetAvatar.UseTexture = GameData.avatarTexture;
		}

		// Always false, so the event keeps going to other listeners.
		return false;
	}

	/// <summary>
	/// リスナー名を返します.
	/// </summary>
	/// <returns>リスナー名.</returns>
	public override string GetName ()
	{
		return "AvatarEventListener";
	}
}
