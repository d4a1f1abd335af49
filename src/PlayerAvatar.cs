/*
 * When it wakes, copies GameData.avatarTexture onto the SpriteManager's material if both are
 * present.
 */
using UnityEngine;

public class PlayerAvatar : MonoBehaviour
{	
	void Awake () {
		SpriteManager spriteManager = GetComponent<SpriteManager>();	
		if((spriteManager != null) && (GameData.avatarTexture != null)) {
			spriteManager.material.mainTexture = GameData.avatarTexture;
		}
	}
}
