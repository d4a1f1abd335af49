/*
 * Centers the sprite on screen, with y negated, and sizes it to twice the screen before base
 * setup.
 */
using UnityEngine;

public class BackFilter : GUISprite 
{
	public override void Initialize()
	{
		Vector3 pos = new Vector3( Screen.width *0.5f, -Screen.height *0.5f, transform.position.z );
		transform.position = pos;
		width  = Screen.width * 2;
		height = Screen.height * 2;
		base.Initialize();
	}
}
