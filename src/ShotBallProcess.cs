/*
 * Moves the cue rigidbody on each update along its own negative z axis at 25 units per second
 * times ShotRate. CueTransform must be set before the first update.
 */
using UnityEngine;

/*----------------------------------------------------------------------------------
    クラス定義
----------------------------------------------------------------------------------*/
public class ShotBallProcess : Process
{
/*----------------------------------------------------------------------------------
    定数定義
----------------------------------------------------------------------------------*/
	private const float ShotSpeed = 25.0f;
	
/*----------------------------------------------------------------------------------
    変数定義
----------------------------------------------------------------------------------*/
	private Transform mCueTransform;
	private float mShotRate;
	
/*----------------------------------------------------------------------------------
    メンバ関数
----------------------------------------------------------------------------------*/
	/*
		コンストラクタ
	*/
	public ShotBallProcess() : base( (int)ProcessId.SHOT_BALL, 0 )
	{
		mShotRate = 1.0f;
	}
	
	/*
		セッタ、ゲッタ
	*/
	public Transform CueTransform
	{
		set	{ mCueTransform = value;	}
	}
	
	public float ShotRate
	{
		set
		{
			mShotRate = value;
			// Negative rates are flipped and anything below 1 is raised to 1: -3 becomes 3, and
			// 0.5 or -0.5 becomes 1.
			if( mShotRate < 0 )
			{
				mShotRate *= -1;
			}
			if( mShotRate < 1 ) // 最低限の速さは1
			{
				mShotRate = 1;
			}
		}
	}
	/*
		初期化
	*/
	public override void onInitialize()
	{
	}
	
    /*
      	更新.
    */
	public override void onUpdate()
	{
		base.onUpdate();
		// キューの進行方向ベクトルを算出
		Vector3 shotDirection = new Vector3( 0, 0, ShotSpeed * mShotRate );
		// Rotating the local +z vector into world space and subtracting it moves the cue backward
		// along its forward axis; at rate 2 and a 1/60 s frame, it moves about 0.83 units.
		shotDirection = mCueTransform.gameObject.transform.rotation * shotDirection;
		mCueTransform.rigidbody.MovePosition( mCueTransform.rigidbody.position - shotDirection * Time.deltaTime );
	}
}
