using UnityEngine;

/// <summary>
/// The empty Start and Update replace GUISprite's, so this never self-initializes and SelfUpdate
/// never runs.
/// </summary>
public class MenuSprite : GUISprite {
	public bool mEffectFlg;
	public int mPagePos;
	public int mCursorPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
