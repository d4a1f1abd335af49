/*
 * Maps vertical touches on a bar to an icon height and a camera field of view. Initialize must run
 * first: it records the icon's position, and Zoom keeps that x and z while changing only y. Touch
 * begin and move both go through Zoom, which ignores input while inactive.
 */
using UnityEngine;

/*--------------------------------------------------------------------------------------------------
	クラス定義
--------------------------------------------------------------------------------------------------*/
public class CameraZoomBar : GUISprite
{
/*--------------------------------------------------------------------------------------------------
	メンバ変数宣言
--------------------------------------------------------------------------------------------------*/
	public Camera	targetCamera;
	public GUISprite targetIcon;
	public float topY;
	public float bottomY;
	
	public float maxView = 60.0f;
	public float minView = 30.0f;
	
	private Vector3	position;

/*--------------------------------------------------------------------------------------------------
	メンバー関数宣言
--------------------------------------------------------------------------------------------------*/
	public CameraZoomBar()
	{
		
	}
	
	/*
        初期化
	*/
	public override void Initialize()
	{
		base.Initialize();
		position = targetIcon.transform.position;
	}
	
	/*
        タッチ開始時に呼ばれるイベント
	*/
	public override void TouchBegan( Vector3 touchPos )
	{
		base.TouchBegan( touchPos );
		Zoom( touchPos );
	}
	
	/*
        タッチ継続時に呼ばれるイベント
	*/
	public override void TouchMoved( Vector3 touchPos )
	{
		Zoom( touchPos );
	}
	
	/*
		拡大処理
	*/
	void Zoom( Vector3 touchPos )
	{
		// 活性化していない場合は処理しない
		if( mIsActive == false )
		{
			return;
		}
		
		// Example: on a 960-pixel-high screen, a touch at y=720 gives pos -240 and rate -0.25, so
		// pos becomes -120 in a 480-unit span; the clamp then keeps it between -bottomY and -topY.
		float pos = -(Screen.height - touchPos.y);
			
		float rate = pos / Screen.height;
		pos = 480 * rate;
		position.y = ( pos > -topY ) ? -topY : ( pos < -bottomY ) ? -bottomY : pos;
			
		// 位置をアイコン反映
		if( targetIcon != null )
		{
			targetIcon.transform.position = position;
			targetIcon.TransformSprite();
		}
		
		// カメラ反映
		if( targetCamera != null )
		{
			// rate2 runs from 0 at topY to 1 at bottomY, so fieldOfView goes from minView to
			// maxView; icon y -120 with topY 50 and bottomY 300 gives 0.28, then 38.4.
			float rate2 = (-position.y - topY) / (bottomY - topY);
			targetCamera.fieldOfView = minView + (maxView - minView) * rate2;
		}
	}
}
