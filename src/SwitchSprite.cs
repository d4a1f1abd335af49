/*
 * Makes a button act as one half of an on/off pair. On press it plays a sound effect, dims the
 * partner and highlights itself. Active uses the sprite's base UV cell, and InActive uses the cell
 * one width to the right; the options panel also calls both statically.
 */
using UnityEngine;

public class SwitchSprite : GUISprite {
	public GUISprite partnerSprite;

	public override void TouchBegan(Vector3 touchPos)
	{
		GameData.Instance.vSE_Play(14);

		// With no partner, only this button's look changes.
		if(partnerSprite != null)
			InActive(partnerSprite);

		Active(this);

		base.TouchBegan(touchPos);
	}

	public static void Active(GUISprite sprite)
	{
		sprite.ChangeUV(sprite.pixelX,
		                sprite.pixelY,
		                sprite.pixelWidth,sprite.pixelHeight);
	}

	public static void InActive(GUISprite sprite)
	{
		sprite.ChangeUV(sprite.pixelX+sprite.pixelWidth,
		                sprite.pixelY,
		                sprite.pixelWidth,sprite.pixelHeight);
	}
}
