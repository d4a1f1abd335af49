/*
 * Records the position and rotation of every live ball into shared per-ball queues about every
 * 0.033 s, keeping only the latest samples. The constructor creates any missing queues,
 * onInitialize resets the timer and empties the queues, and onUpdate takes the samples. Position
 * and rotation queues are pushed, popped and cleared together, so their entries stay paired by
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*----------------------------------------------------------------------------------
    クラス定義
----------------------------------------------------------------------------------*/
public class RecPreviewProcess : Process
{
/*----------------------------------------------------------------------------------
    定数定義
----------------------------------------------------------------------------------*/
	private const int MaxQueueNum = 200;
	
/*----------------------------------------------------------------------------------
    変数定義
----------------------------------------------------------------------------------*/
	private float mTime;
	
/*----------------------------------------------------------------------------------
    メンバ関数
----------------------------------------------------------------------------------*/
	/*
		コンストラクタ
	*/
	public RecPreviewProcess() : base( (int)ProcessId.REC_PREVIEW, 0 )
	{
		// One queue per ball slot, which covers every index of mBallIsAlive.
		for( int i=0; i<GameData.MaxBallNum; i++ )
		{
			// Queues are created only when absent, so they persist in GameData across process
			// instances.
			if( GameData.mBallPositionQueue[i] == null ) 	{ GameData.mBallPositionQueue[i] = new Queue<Vector3>(MaxQueueNum); 	}
			if( GameData.mBallRotationQueue[i] == null )	{ GameData.mBallRotationQueue[i] = new Queue<Quaternion>(MaxQueueNum); 	}
		}
	}
	
	/*
		初期化
	*/
	public override void onInitialize()
	{	
		mTime = 0;
		
		// キューデータをクリアする
		for( int i=0; i<GameData.MaxBallNum; i++ )
		{
			GameData.mBallPositionQueue[i].Clear();
			GameData.mBallRotationQueue[i].Clear();
		}
	}
	
    /*
      	更新.
    */
	public override void onUpdate()
	{
		base.onUpdate();
		
		mTime += Time.deltaTime;
		// 座標の更新間隔
		if( mTime >= 0.033f )
		{
			// The timer restarts from zero instead of carrying over the excess, so the real
			// interval can exceed 0.033 s.
			mTime = 0;
			
			for( int i=0; i<GameData.mBallIsAlive.Length; i++ )
			{
				// 存在するボールの場合
				if( GameData.mBallIsAlive[i] == true )
				{
					Transform transform = GameData.GetBallTransform(i);
					if( transform != null )
					{
						GameData.mBallPositionQueue[i].Enqueue( transform.position );
						GameData.mBallRotationQueue[i].Enqueue( transform.rotation );
					}
					else
					{
						// A placeholder keeps this ball's queue in step with the others when its
						// transform is missing.
						GameData.mBallPositionQueue[i].Enqueue( Vector3.zero );
						GameData.mBallRotationQueue[i].Enqueue( Quaternion.identity );
					}
					
					// デキューの処理
					if( GameData.mBallPositionQueue[i].Count >= MaxQueueNum )
					{
						GameData.mBallPositionQueue[i].Dequeue();
						GameData.mBallRotationQueue[i].Dequeue();
					}
				}
			}
		}
	}
}
