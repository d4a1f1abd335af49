/*
 * A touch pad that sets a spin direction from where it is pressed, plus a listener that puts the
 * pad's icon back in place on a stab-reset event. Initialize records the icon's start position,
 * scales ballRadius by ScreenRate and registers the listener. A touch begin moves the icon within
 * ballRadius of the pad's center and stores the unit spin direction in the event data. It then
 * fires Action, plays a sound and calls JalsatoController.trackEvent.
 */
using UnityEngine;

/*--------------------------------------------------------------------------------------------------
 	イベントリスナー
--------------------------------------------------------------------------------------------------*/
public class StabEventListener : IEventListener
{
	StabControlSprite mTarget;
	
	public StabControlSprite Target
	{
		set { mTarget = value; }
	}
	
	public override bool HandleEvent( BaseEventData _event )
	{
		// アイコン位置リセット
		if( _event.GetEventType().Ident == EventStabReset.eventType.Ident )
		{
			mTarget.ResetIconPos();
		}
		return false;
	}
	
	public override string GetName()
	{
		return "StabEventListener";
	}
}

/*--------------------------------------------------------------------------------------------------
 	クラス定義
--------------------------------------------------------------------------------------------------*/
public class StabControlSprite : TouchControlSprite
{
/*--------------------------------------------------------------------------------------------------
 	メンバ変数宣言
--------------------------------------------------------------------------------------------------*/
	public GUISprite iconSprite;
	
	StabEventListener mEventListener;
	
	Vector3 iconPos;	// アイコンの位置
	Vector3 spinRate;	// スピン強さ係数
	
	public float ballRadius = 40.0f;
	
/*--------------------------------------------------------------------------------------------------
 	メンバー関数宣言
--------------------------------------------------------------------------------------------------*/
	/*
		初期化
	*/
	public override void Initialize()
	{
		base.Initialize();
		
		iconPos  = iconSprite.gameObject.transform.position;
		spinRate = Vector3.zero;

		// Multiplied in place, so after one Initialize the radius in use is the inspector value
		// times ScreenRate.
		ballRadius *= ScreenRate;
		
		// イベントリスナー登録
		mEventListener = new StabEventListener();
		mEventListener.Target = this;
		EventManager.Instance.AddListener( mEventListener, EventStabReset.eventType );
	}
	
	/*
        タッチ開始時に呼ばれるイベント
	*/
	public override void TouchBegan( Vector3 touchPos )
	{
		// アイコンの移動
		MoveIcon( touchPos );

		// スピン係数の設定
		if( eventData != null )
		{
			EventTouchController eventTouchController = (EventTouchController)eventData;
			// Only the direction is passed: spinRate is normalized, so its length is 1, or 0 for a
			// touch exactly on the center.
			eventTouchController.FirstPosition = spinRate;
		}

		// アクション
		Action( this );
		GameData.Instance.vSE_Play( (int)SE.EB );
		JalsatoController.trackEvent( "MODECHANGE2", "BILLIARDS_BTN_STRIKEPOINT", 
			                      "MODECHANGE2_STRIKEPOINT", 1 );
	}


	/*
        タッチ継続時に呼ばれるイベント
	*/
	public override void TouchMoved( Vector3 touchPos )
	{
	}

	/*
        タッチ終了時に呼ばれるイベント
	*/
	public override void TouchEnded( Vector3 touchPos )
	{
	}
	
	/*
		アイコン位置を初期位置にリセット
	*/
	public void ResetIconPos()
	{
		iconSprite.gameObject.transform.position = iconPos;
	}
	
	/*
		アイコンの移動＆現在位置からのスピン係数を求める
	*/
	void MoveIcon( Vector3 touchPos )
	{
		Vector3 position = GameData.ScreenToCameraPoint( touchPos );
		spinRate = position - gameObject.transform.position;
		
		// Example with ballRadius 40 and equal z: an offset of (30,40) has length 50, so it is cut
		// to (24,32) and the icon sits there; an offset of (12,16) lies inside and the icon goes
		// to the touch. Both give spin (0.6,0.8).
		if( spinRate.magnitude > ballRadius )
		{
			spinRate.Normalize();
			spinRate *= ballRadius;
			position = gameObject.transform.position + spinRate;
		}
		
		spinRate.Normalize();
		
		// Keeps the icon at its original depth.
		position.z = iconPos.z;
		iconSprite.gameObject.transform.position = position;
		iconSprite.TransformSprite();
	}
}
