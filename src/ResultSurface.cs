/*
 * Fills in and shows the match result board, unlocks enemies, saves, and then handles the board's
 * buttons. Open sets the win or lose layout, the win effect, the enemy avatar and the score before
 * making the board visible. When JalsatoController is enabled, pressing Next opens a ranking
 * dialog and sets mTouchedNext; the dialog's callback then swaps Next for Quit and Retry and
 * clears the flag. Any other button only closes the notification view.
 */
using UnityEngine;
using System.Collections;

/*--------------------------------------------------------------------------------------------------
 	クラス定義
--------------------------------------------------------------------------------------------------*/
public class ResultSurface : GUISprite
{
/*--------------------------------------------------------------------------------------------------
 	メンバ変数宣言
--------------------------------------------------------------------------------------------------*/
	bool mTouchedNext;
	
/*--------------------------------------------------------------------------------------------------
 	メンバー関数宣言
--------------------------------------------------------------------------------------------------*/
	/*
		初期化
	*/
	public override void Initialize()
	{
		base.Initialize();
		mTouchedNext = false;
	}
	
	/*
		開く
	*/
	public void Open( bool isPlayerWin )
	{
		mTouchedNext = false;

		// 勝ち負け反映
		SetupWinLose   ( isPlayerWin );
		SetupWinEffect ( isPlayerWin );

		// エネミーアバター反映
		SetupEnemyAvatar();
		
		// ポイント反映
		SetupScore();
		
		// アンロック釈放
		SaveData save = SaveData.Instance;
		
		// Checks LockedEnemy values 0 to 2 for the current mode and unlocks each one that NpcData
		// allows; a single save follows the loop.
		for( int i=0; i<3; ++i )
		{
			// アンロックされていない場合
			if( save.GetIsUnlockedEnemy( GameData.isNineball ? GameMode.Nineball : GameMode.Eightball, (LockedEnemy)i ) == false )
			{
				// アンロック開放可能
				if( NpcData.CheckCanUnlock( (LockedEnemy)i ) == true )
				{
					Debug.Log( "Unlock!" );
					save.SetUnlockedEnemy( (LockedEnemy)i );
				}
			}
		}
		save.Save();
		
		// 描画開始
		IsDraw = true;
		SetIsDraw( true );
	}
	
	/*
		アクション
	*/
	public override void Action( GUISprite sender )
	{
		if( sender.spriteName == "NextButton" )
		{
			Debug.Log( "Dialog Open" );
			// The ranking dialog opens only while JalsatoController.IsEnabled() (always off Android,
			// on Android once signed in); Quit and Retry are revealed when it closes.
			if( JalsatoController.IsEnabled() )
			{
				// round ends up equal to GameData.isNineball.
				bool round = true;
				if( !GameData.isNineball ){ round = false;}
				
				mTouchedNext = true;
				// The callback is addressed by this object's name and a method name, so
				// CallbackDialog must keep that name.
				JalsatoController.SetDialogCallback( this.name, "CallbackDialog" );
				JalsatoController.CallRankingDialog( ScoreData.Instance.GetScore( PlayerType.Player ), round );
			}
		}
		else
		{
			// 通知ビューを閉じる（すでに開いていたら。そうでなければ処理を行わない）
			JalsatoController.CloseNotificationView();
		}
	}
	
	/*
		ダイアログコールバック
	*/
	void CallbackDialog( System.Collections.Hashtable msg )
	{
		// Only a dialog opened from Next changes the buttons; clearing the flag makes a repeated
		// callback only log.
		if( mTouchedNext )
		{
			SetIsDrawSprite( "NextButton", false );
			SetIsDrawSprite( "QuitButton", true );
			SetIsDrawSprite( "RetryButton", true );
			
			// 通知ビューを出す
			JalsatoController.CreateNotificationView();
			
			mTouchedNext = false;
		}
		
		Debug.Log( "Dialog:type = "   + msg["type"] );
		Debug.Log( "Dialog:code = "   + msg["code"] );
		Debug.Log( "Dialog:action = " + msg["action"] );
		Debug.Log( "Dialog:error = "  + msg["error"] );
	}
	
	/*
		勝ち負け情報（リザルト内勝ち負け画像の位置）
	*/
	void SetupWinLose( bool isPlayerWin )
	{
		if( !isPlayerWin )	// プレイヤーの負け
		{
			GUISprite boardBase   = GetSprite("BoardBase");
			GUISprite messageWin  = boardBase.GetSprite("MessageWin");
			GUISprite messageLose = boardBase.GetSprite("MessageLose");
			
			// On a loss the two messages trade places, so the lose message sits where the win
			// message was laid out.
			SwopSpritePosition( messageWin, messageLose );
		}
	}
	
	/*
		勝ち負けエフェクト情報
	*/
	void SetupWinEffect( bool isPlayerWin )
	{
		GUISprite boardBase = GetSprite("BoardBase");
		UVAnimSprite effect = (UVAnimSprite)(boardBase.GetSprite("WinEffect"));
		effect.isPlay = true;
		
		if( !isPlayerWin )	// プレイヤーの負け
		{
			// On a loss the effect moves onto the enemy avatar instead of staying at its laid-out
			// spot.
			effect.transform.localPosition = boardBase.GetSprite("AvatarEnemy").transform.localPosition;
		}
	}
	
	/*
		エネミーアバター情報
	*/
	void SetupEnemyAvatar()
	{
		GameScene       gameScene   = (GameScene)parentScene;
		GUISprite       boardBase   = GetSprite("BoardBase");
		GUISprite       avatarEnemy = boardBase.GetSprite("AvatarEnemy");
		
		// The avatars form a 3-by-3 grid indexed by NpcData.EnemyID: 120-pixel cells at base width
		// 480, otherwise 80-pixel cells scaled by screenRate. EnemyID 4 picks (120,120) or (80,80)
		// times screenRate, and an EnemyID outside 0 to 8 throws.
		if( GameData.baseScreenWidth == 480 )
		{
			int[] pixelU = { 0, 120, 240,   0, 120, 240,   0, 120, 240 };
			int[] pixelV = { 0,   0,   0, 120, 120, 120, 240, 240, 240 };
			avatarEnemy.ChangeUV( pixelU[NpcData.EnemyID], pixelV[NpcData.EnemyID], avatarEnemy.pixelWidth, avatarEnemy.pixelHeight );
		}
		else
		{
			int[] pixelU = { 0,  80, 160,  0,  80, 160,   0,  80, 160 };
			int[] pixelV = { 0,   0,   0, 80,  80,  80, 160, 160, 160 };
			avatarEnemy.ChangeUV( pixelU[NpcData.EnemyID]*gameScene.screenRate, 
								pixelV[NpcData.EnemyID]*gameScene.screenRate, 
								avatarEnemy.pixelWidth*gameScene.screenRate, 
								avatarEnemy.pixelHeight*gameScene.screenRate );
		}
	}
	
	/*
		スコア情報
	*/
	void SetupScore()
	{
		GUISprite boardBase  = GetSprite("BoardBase");
		ScoreSprite scoreSprite = (ScoreSprite)(boardBase.GetSprite("PlayerScore"));
		
		scoreSprite.SetScore( ScoreData.Instance.GetScore( PlayerType.Player ) );
	}
	
	/*
		スプライト位置を交換する
	*/
	void SwopSpritePosition( GUISprite spriteA, GUISprite spriteB )
	{
		Vector3 temp = spriteA.transform.localPosition;
		spriteA.transform.localPosition =  spriteB.transform.localPosition;
		spriteB.transform.localPosition = temp;
		
		// Both sprites are re-transformed so their drawn positions follow the swapped transforms.
		spriteA.TransformSprite();
		spriteB.TransformSprite();
	}
}
