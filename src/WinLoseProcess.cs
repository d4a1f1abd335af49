/*
 * Plays the end-of-match banner. A background filter opens, the win or lose text slides in and the
 * help sprite animates; after a wait, all three leave in reverse order. The constructor builds
 * every animation once, and onInitialize retargets and revives them on each run, so BackFilter,
 * WinLoseRoot and Result must be set first. When the chain's last animation is done, the process
 * kills itself, and that queues the call-result event.
 */
using UnityEngine;

/*----------------------------------------------------------------------------------
    クラス定義
----------------------------------------------------------------------------------*/
public class WinLoseProcess : Process
{
/*----------------------------------------------------------------------------------
    変数定義
----------------------------------------------------------------------------------*/
	EventCallResult		  mEventCallResult;
	GUISprite 			  mBackFilter;
	GUISprite 			  mWinLoseRoot;
	GUISprite 			  mWinLoseText;
	GUISprite 			  mHelpText;
	
	ResultType 			  mResultType;
	
	SpriteAnim[] 		  mFilterAnim;	//(0)in, (1)out
	/// <summary>
	/// Same index convention as mFilterAnim: 0 plays on the way in, 1 on the way out.
	/// </summary>
	SpriteAnim[] 		  mTextAnim;	
	SpriteAnim[]	      mHelpAnim;
	WaitProcess				mWaitProcess;
	
/*----------------------------------------------------------------------------------
    メンバ関数
----------------------------------------------------------------------------------*/
	public WinLoseProcess() : base( (int)ProcessId.WIN_LOSE, 0 )
	{
		// Created once and queued again on every Kill.
		mEventCallResult = new EventCallResult();
		CreateFilterAnim();
		CreateTextAnim();
		CreateHelpAnim();
		
		// Placed in the chain between the help sprite's in and out animations.
		mWaitProcess = new WaitProcess( 2.0f );
	}
	
	/*
		プロパティ
	*/
	public GUISprite BackFilter
	{
		get 	{ return mBackFilter; 	}
		set 	{ mBackFilter = value;  }
	}
	
	public GUISprite WinLoseRoot
	{
		set { mWinLoseRoot = value; }
	}
	
	public ResultType Result
	{
		get		{ return mResultType; 	}
		set		{ mResultType = value; 	}
	}
	
	/*
		初期化
	*/
	public override void  onInitialize()
	{
		// Three results count as wins: NormalWin, FoulWin and DropWinEight. The rest play the lose
		// sound.
		bool isWin = false;
		switch( mResultType )
		{
			case ResultType.NormalWin:
				mHelpText = mWinLoseRoot.GetSprite( "NormalWin" );
				mWinLoseText = mWinLoseRoot.GetSprite( "Win" );
				isWin = true;
				break;

			case ResultType.FoulWin:
				mHelpText = mWinLoseRoot.GetSprite( "FoulWin" );
				mWinLoseText = mWinLoseRoot.GetSprite( "Win" );
				isWin = true;
				break;
			
			case ResultType.NormalLose:
				mHelpText = mWinLoseRoot.GetSprite( "NormalLose" );
				mWinLoseText = mWinLoseRoot.GetSprite( "Lose" );
				break;
		
			case ResultType.FoulLose:
				mHelpText = mWinLoseRoot.GetSprite( "FoulLose" );
				mWinLoseText = mWinLoseRoot.GetSprite( "Lose" );
				break;
			
			case ResultType.DropWinEight:
				mHelpText = mWinLoseRoot.GetSprite( "DropWinEight" );
				mWinLoseText = mWinLoseRoot.GetSprite( "Win" );
				isWin = true;
				break;
			
			case ResultType.DropLoseEight:
				mHelpText = mWinLoseRoot.GetSprite( "DropLoseEight" );
				mWinLoseText = mWinLoseRoot.GetSprite( "Lose" );
				break;
				
			// An unlisted result leaves mHelpText and mWinLoseText as the previous run set them,
			// or null on the first run.
			default:
				break;
		}

		// Both filter animations target the same BackFilter, and each text and help pair targets
		// the sprite chosen above.
		mFilterAnim[0].TargetSprite = mBackFilter;
		mFilterAnim[1].TargetSprite = mBackFilter;

		mTextAnim[0].TargetSprite = mWinLoseText;
		mTextAnim[1].TargetSprite = mWinLoseText;

		mHelpAnim[0].TargetSprite = mHelpText;
		mHelpAnim[1].TargetSprite = mHelpText;

		// Every link is revived on each run, since the same objects serve every match end.
		mFilterAnim[0].Revival();
		mFilterAnim[1].Revival();

		mTextAnim[0].Revival();
		mTextAnim[1].Revival();
		
		mHelpAnim[0].Revival();
		mHelpAnim[1].Revival();
		
		mWaitProcess.Revival();

		mFilterAnim[0].Next = mTextAnim[0];	//	(0)Filter -> (0)Text
			mTextAnim[0].Next = mHelpAnim[0];	//(0)Text   -> (0)Help
			mHelpAnim[0].Next = mWaitProcess;	//(0)Help   -> wait...
			                mWaitProcess.Next = mHelpAnim[1];	//wait...   -> (1)Help
			                			mHelpAnim[1].Next = mTextAnim[1];	//(1)Help -> (1)Text
			                			mTextAnim[1].Next = mFilterAnim[1];	//(1)Text -> (1)Filter
		// Only the head of the chain is attached; the other links are reached through Next.
		ParentManager.Attach( mFilterAnim[0] );
		
		if( isWin ) 
		{
			GameData.Instance.vSE_Play( (int)SE.WIN );
		}   
		else 
		{ 
			GameData.Instance.vSE_Play( (int)SE.LOSE );
		}
	}
	
    /*
      	更新.
    */
	public override void  onUpdate()
	{
		base.onUpdate();
		// Watches the chain's last link, the filter-out animation; once it has no Prev and is not
		// attached, the process ends itself.
		if( mFilterAnim[1].Prev == null && !mFilterAnim[1].Attached )
		{
			Kill();
		}
	}
	
	/*
		終了
	*/
	public override void Kill()
	{
		base.Kill();
		// Runs on every Kill, including the one from onUpdate, so the call-result event follows
		// the closing animation.
		EventManager.Instance.QueueEvent( mEventCallResult );
	}
	
	/*
		アニメ作成（背景）
	*/
	void CreateFilterAnim()
	{
		FrameInfo[] frameInfo = new FrameInfo[2];
		
		frameInfo[0] 		   	= new FrameInfo();
		// The in animation grows the filter's y scale from 0 to its full value over 0.333 s with x
		// fixed, then stops; the out animation below shrinks it back and ends with Die.
		frameInfo[0].scale     	= new Vector3( 40.0f, 	   0, 1.0f );
		frameInfo[0].time      	= 0.00f;
		
		frameInfo[1] 		   	= new FrameInfo();
		frameInfo[1].scale     	= new Vector3( 40.0f, 11.0f, 1.0f );
		frameInfo[1].time      	= 0.333f;
		
		AnimTable[] animTable = new AnimTable[1];
		
		animTable[0] 		   = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Stop;
		
		mFilterAnim = new SpriteAnim[2];
		mFilterAnim[0] = new SpriteAnim( animTable );

		// フレームの逆再生
		frameInfo = new FrameInfo[2];
		
		frameInfo[0] 		   	= new FrameInfo();
		frameInfo[0].scale     	= new Vector3( 40.0f, 11.0f, 1.0f );
		frameInfo[0].time      	= 0.000f;
		
		frameInfo[1] 		   	= new FrameInfo();
		frameInfo[1].scale     	= new Vector3( 	 40.0f, 0, 1.0f );
		frameInfo[1].time      	= 0.333f;
		
		animTable = new AnimTable[1];
		
		animTable[0] 		   = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Die;
		
		mFilterAnim[1] = new SpriteAnim( animTable );
	}
	
	/*
		アニメ作成（文字）
	*/
	void CreateTextAnim()
	{
		FrameInfo[] frameInfo = new FrameInfo[2];
		
		frameInfo[0] 		   	= new FrameInfo();
		
		frameInfo[0].time      	= 0.000f;		
		frameInfo[1] 		   	= new FrameInfo();
		
		frameInfo[1].time      	= 0.333f;
		
		
		// At base width 480, the text slides from x -165 to 240, half that width; the other layout
		// uses the same points times 2/3, from -110 to 160 at y -244.
		if( GameData.baseScreenWidth == 480 )
		{
			frameInfo[0].position	= new Vector3( -165.0f, -366.0f, 0 );
			frameInfo[1].position	= new Vector3(  240.0f, -366.0f, 0 );
		}
		else
		{
			frameInfo[0].position	= new Vector3( -110.0f, -244.0f, 0 );
			frameInfo[1].position	= new Vector3(  160.0f, -244.0f, 0 );
		}
		
		// 画面比補正
		frameInfo[0].position.x *= GUISprite.ScreenRateV3.x;
		frameInfo[0].position.y *= GUISprite.ScreenRateV3.y;
		frameInfo[1].position.x *= GUISprite.ScreenRateV3.x;
		frameInfo[1].position.y *= GUISprite.ScreenRateV3.y;
		
		AnimTable[] animTable = new AnimTable[1];
		
		animTable[0] 		   = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Stop;
		
		mTextAnim = new SpriteAnim[2];
		mTextAnim[0] = new SpriteAnim( animTable );

		// フレームの逆再生
		frameInfo = new FrameInfo[2];
		
		frameInfo[0] 		   	= new FrameInfo();	
		frameInfo[0].time      	= 0.000f;
		
		frameInfo[1] 		   	= new FrameInfo();
		frameInfo[1].time      	= 0.333f;
		
		
		// The out slide continues from x 240 to 645, past the right edge of a 480 layout, or from
		// 160 to 430 in the 2/3 layout.
		if( GameData.baseScreenWidth == 480 )
		{
			frameInfo[0].position 	= new Vector3(  240.0f, -366.0f, 0 );
			frameInfo[1].position	= new Vector3(  645.0f, -366.0f, 0 );
		}
		else
		{
			frameInfo[0].position 	= new Vector3(  160.0f, -244.0f, 0 );
			frameInfo[1].position	= new Vector3(  430.0f, -244.0f, 0 );
		}
		
		// 画面比補正
		frameInfo[0].position.x *= GUISprite.ScreenRateV3.x;
		frameInfo[0].position.y *= GUISprite.ScreenRateV3.y;
		frameInfo[1].position.x *= GUISprite.ScreenRateV3.x;
		frameInfo[1].position.y *= GUISprite.ScreenRateV3.y;
		
		animTable = new AnimTable[1];
		
		animTable[0] 		   = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Die;
		
		mTextAnim[1] = new SpriteAnim( animTable );
	}
	
	/*
		アニメ作成（ヘルプ）
	*/
	void CreateHelpAnim()
	{
		FrameInfo[] frameInfo = new FrameInfo[2];
		
		frameInfo[0] 		   	= new FrameInfo();
		// Help frames set only times, so both help animations last 0.1 s; the in one ends with
		// Stop and the out one with Die.
		frameInfo[0].time      	= 0.000f;
		
		frameInfo[1] 		   	= new FrameInfo();
		frameInfo[1].time      	= 0.100f;
		
		AnimTable[] animTable = new AnimTable[1];
		
		animTable[0] 		   = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Stop;
		
		mHelpAnim = new SpriteAnim[2];
		mHelpAnim[0] = new SpriteAnim( animTable );
		
		// フレームの逆再生
		frameInfo = new FrameInfo[2];
		
		frameInfo[0] 		   	= new FrameInfo();
		frameInfo[0].time      	= 0.000f;
		
		frameInfo[1] 		   	= new FrameInfo();
		frameInfo[1].time      	= 0.100f;
		
		animTable = new AnimTable[1];
		
		animTable[0] 		   = new AnimTable();
		animTable[0].frameInfo = frameInfo;
		animTable[0].flag      = AnimTable.Flag.Die;
		
		mHelpAnim[1] = new SpriteAnim( animTable );
	}
}
