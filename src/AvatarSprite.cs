/*
 * Sprite whose texture loads later: it registers an avatar-loaded listener, and applies the stored
 * avatar texture if one already exists.
 */
using UnityEngine;

public class AvatarSprite : GUISprite {
	AvatarEventListener mAvatarEventListener;
	public override void Initialize()
	{
		// Set before base initialization so no sprite is created yet.
		dynamicLoad = true;
		base.Initialize();
		mAvatarEventListener = new AvatarEventListener();
		mAvatarEventListener.Target = this;
		EventManager.Instance.AddListener(mAvatarEventListener, EventAvatarLoaded.eventType);

		if (GameData.avatarTexture != null)
			UseTexture = GameData.avatarTexture;
	}
}
