/*
 * Moves the handball to where a touch hits the touch surface, while pulsing markers show the
 * handball and, in nine-ball, the target ball. The constructor builds the marker animations.
 * Effect, and TargetEffect in nine-ball, must be set before onInitialize, which places the markers
 * at the balls' screen positions and attaches their animations. Each update reads the first touch,
 * or the left mouse button when no finger is down, and passes the point to HitCheck. Releasing
 * returns the marker to its looping pulse.
 */
using UnityEngine;

/*----------------------------------------------------------------------------------
    クラス定義
----------------------------------------------------------------------------------*/
public class PutBallProcess : Process
{
/*----------------------------------------------------------------------------------
    変数定義
----------------------------------------------------------------------------------*/
	// メンバ変数
	GameScene mGameScene;
	RaycastHit mRaycastHit;
	GUISprite mEffect;
	GUISprite mTargetEffect;
	SpriteAnim mEffectAnim;
	SpriteAnim mTargetAnim;
/*----------------------------------------------------------------------------------
    メンバ関数
----------------------------------------------------------------------------------*/
    /*
		コンストラクタ
	*/
	public PutBallProcess( GameScene scene ) : base( (int)ProcessId.PUT_EB, 0 )
	{
		mGameScene = scene;
		CreateEffectAnim();
		CreateTargetAnim();
	}
	
	/*
		セッター
	*/
	public GUISprite Effect
	{
		// Must be set before onInitialize, which uses it without a null check.
		set { mEffect = value;       }
	}
	
	public GUISprite TargetEffect
	{
		set { mTargetEffect = value; }
	}
	
	/*
		初期化
	*/
	public override void onInitialize()
	{
		// 初期設定
		mEffect.gameObject.transform.position = mGameScene.GetHandballPositionOnScreen();
		mEffectAnim.TargetSprite = mEffect;
		mEffectAnim.Revival();
		ParentManager.Attach( mEffectAnim );
		
		if( GameData.isNineball )
		{
			mTargetEffect.gameObject.transform.position = mGameScene.GetTargetBallPositionOnScreen();
			mTargetAnim.TargetSprite = mTargetEffect;
			mTargetAnim.Revival();
			ParentManager.Attach( mTargetAnim );
		}
	}
	
	/*
		更新
	*/
	public override void onUpdate()
	{
		base.onUpdate();
		// Touch input takes precedence; the mouse branches run only when no finger is down.
		if( Input.touchCount > 0 )
		{
			Touch touch = Input.touches[0];
			
			// タッチイベント終了
			if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
			{
				// Animation 0 is the looping pulse built in CreateEffectAnim.
				mEffectAnim.ChangeAnim( 0 );
			}
			// タッチチェック
			else
			{
				HitCheck( touch.position );
			}
		}
		// マウス処理
		else if( Input.GetMouseButton( 0 ) )
		{
			HitCheck( Input.mousePosition );
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			mEffectAnim.ChangeAnim( 0 );
		}
	}
	
	/*
		終了
	*/
	public override void Kill()
	{
		base.Kill();
		// Killed before its first update, it has shown nothing.
		if( !IsInitialized )
		{
			return;
		}
		mEffectAnim.SpriteDraw( false );
		mEffectAnim.Kill();
		
		// The target marker exists only in nine-ball, matching onInitialize.
		if( GameData.isNineball )
		{
			mTargetAnim.SpriteDraw( false );
			mTargetAnim.Kill();
		}
	}
	
	/*
		ヒットチェック
	*/
	void HitCheck( Vector3 position )
	{
		Camera camera = mGameScene.CurrentCamera;
		Ray ray = camera.ScreenPointToRay( position );
		// A one-bit mask, so the ray considers only colliders on the TouchController layer.
		int mask = 1 << LayerMask.NameToLayer("TouchController");

		if( Physics.Raycast( ray, out mRaycastHit, camera.farClipPlane, mask ) )
		{
			// ターゲットとの当たり判定
			mask = 1 << LayerMask.NameToLayer( "TargetBall" );
			// The handball moves only if no TargetBall-layer collider overlaps a sphere of the
			// handball's radius at the hit point.
			if( !Physics.CheckSphere( mRaycastHit.point, mGameScene.GetHandballRadius(), mask ) )
			{
				mGameScene.MoveHandball( mRaycastHit.point );
				
				// アニメ更新
				if( mEffectAnim.AnimIdx != 1 )
				{
					mEffectAnim.ChangeAnim( 1 );
					GameData.Instance.vSE_Play( (int)SE.EB );
				}
				// The marker follows the touch point in camera space, not the handball's own
				// screen position.
				mEffectAnim.BasePos = GameData.ScreenToCameraPoint( position );
				mEffect.TransformSprite();
			}
		}
	}
	
	/*
		アニメーション作成
	*/
	void CreateEffectAnim()
	{
		// Animation 0 pulses the scale from 1 to 1.2 and back over 0.666 s and loops; animation 1
		// grows it to 4 in 0.1 s and stops, and it is shown while HitCheck keeps succeeding.
		AnimTable[] animTable = new AnimTable[2];
		
		FrameInfo[] frameInfo = new FrameInfo[3];
		
		frameInfo[0] 		   = new FrameInfo();
		frameInfo[0].scale     = new Vector3( 1.0f, 1.0f, 1.0f );
		frameInfo[0].time      = 0.000f;
		
		frameInfo[1] 		   = new FrameInfo();
		frameInfo[1].scale     = new Vector3( 1.2f, 1.2f, 1.0f );
		frameInfo[1].time      = 0.333f;
		
		frameInfo[2] 		   = new FrameInfo();
		frameInfo[2].scale     = new Vector3( 1.0f, 1.0f, 1.0f );
		frameInfo[2].time      = 0.666f;
		
		animTable[0]           = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Loop;
		
		frameInfo 			   = new FrameInfo[2];	
		
		frameInfo[0] 		   = new FrameInfo();
		frameInfo[0].scale     = new Vector3( 1.0f, 1.0f, 1.0f );
		frameInfo[0].time      = 0.000f;
		
		frameInfo[1] 		   = new FrameInfo();
		frameInfo[1].scale     = new Vector3( 4.0f, 4.0f, 1.0f );
		frameInfo[1].time      = 0.100f;
		
		animTable[1]           = new AnimTable();
		animTable[1].frameInfo = frameInfo;
		animTable[1].flag      = AnimTable.Flag.Stop;
		
		mEffectAnim = new SpriteAnim( animTable );
	}
	
	/*
		ターゲットアニメーション作成
	*/
	void CreateTargetAnim()
	{
		// The same looping pulse as effect animation 0, used for the target-ball marker.
		AnimTable[] animTable = new AnimTable[1];
		
		FrameInfo[] frameInfo = new FrameInfo[3];
		
		frameInfo[0] 		   = new FrameInfo();
		frameInfo[0].scale     = new Vector3( 1.0f, 1.0f, 1.0f );
		frameInfo[0].time      = 0.000f;
		
		frameInfo[1] 		   = new FrameInfo();
		frameInfo[1].scale     = new Vector3( 1.2f, 1.2f, 1.0f );
		frameInfo[1].time      = 0.333f;
		
		frameInfo[2] 		   = new FrameInfo();
		frameInfo[2].scale     = new Vector3( 1.0f, 1.0f, 1.0f );
		frameInfo[2].time      = 0.666f;
		
		animTable[0]           = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Loop;
		
		mTargetAnim = new SpriteAnim( animTable );
	}
}
