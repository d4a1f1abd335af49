/*
 * Touch-driven button that plays a sound and a two-leg scale tween, scaling up to targetScale and
 * then back to 1, and fires Action only after the return leg ends. The parent scene's touch is
 * switched off while it runs and switched back on when the tween completes or is aborted because
 * the sprite was hidden. AnimState tells iTween's shared oncomplete callback which leg just
 * finished.
 */
using UnityEngine;

public class ScaleAnimSprite : GUISprite
{
	private	enum	AnimState
	{
		None,
		Start,
		Return,
	};

	public Vector2 targetScale = Vector2.one;		/**<	拡大率		*/
	public float animTime = 1.0f;					/**<	拡大時間	*/

	private AnimState						  mNowState;

	int iSeNo = 1;

	public override void Initialize()
	{
		base.Initialize();
		mNowState = AnimState.None;
	}
	public override void TouchBegan(Vector3 touchPos) {
		if(isDraw == false){
			return;
		}
		if(parentScene != null){
			parentScene.IsActiveTouch = false;
		}

		// A sound number of 0 plays nothing.
		if(iSeNo == 0)
		{
			
		}else{
			GameData.Instance.vSE_Play(iSeNo);		//サウンド再生		
		}		

		mNowState = AnimState.Start;
		// iTween calls AnimUpdate and AnimEnd by name through messages.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", targetScale.x, "y", targetScale.y, "time", animTime,
			"onupdate", "AnimUpdate", "oncomplete", "AnimEnd"));

	}
	/// <summary>
	/// SE変更
	/// </summary>
	public void vSE_Change(int iNo)
	{
		iSeNo = iNo;
	}

	private void AnimUpdate()
	{
		if(isDraw == false){
			iTween.Stop(this.gameObject);
			this.gameObject.transform.localScale = Vector3.one;
			if(parentScene != null){
				parentScene.IsActiveTouch = true;
			}
			return;
		}
		if (mSprite != null)
		{
			mSprite.Transform();
		}
	}

	private void AnimEnd()
	{
		switch (mNowState)
		{
			case AnimState.Start:
			{
				mNowState = AnimState.Return;
				iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", animTime, 
					"onupdate", "AnimUpdate", "oncomplete", "AnimEnd"));
			} break;
		case AnimState.Return:
			{
				mNowState = AnimState.None;
				if(parentScene != null){
					parentScene.IsActiveTouch = true;
				}
				// A sprite hidden during the tween re-enables touch but skips Action.
				if(isDraw == false){
					break;
				}
				Action(this);
			} break;
		}
	}
}
