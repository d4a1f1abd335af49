/*
 * Replays the recorded shot from GameData's per-ball position and rotation queues, stepping one
 * entry about every 0.033 seconds. Initialization prepares each ball marked alive: a queue whose
 * first entry is the zero marker means the ball is pocketed, so it is destroyed and marked dead.
 * Otherwise a missing ball is recreated, its first entry applied and its collider made a trigger.
 * onUpdate steps the balls, and once every ball counts as dead it waits 1.5 seconds before Kill.
 * Kill destroys balls pocketed this turn, moves the rest to their last entry, restores colliders
 * and queues the end-of-preview event.
 */
using UnityEngine;

public class PreviewProcess : Process
{
    private const float WaitTime = 1.5f;

    GameScene mGameScene;
    RuleEventListener mRuleEventListener;
    GUISprite mSkipButton;  //解説ありの場合はNullになるから注意

    EventBeingShot mEventBeingShot;
    EventEndPreview mEventEndPreview;

    /// <summary>
    /// mTimer counts the wait after every ball has finished; mUpdateTime collects frame time until
    /// the next replay step.
    /// </summary>
    float mTimer;
    float mUpdateTime;

    public PreviewProcess(GameScene scene, RuleEventListener rule) : base(13, 0)
    {
        mGameScene = scene;
        mRuleEventListener = rule;

        mEventBeingShot = new EventBeingShot();
        mEventEndPreview = new EventEndPreview();
    }

    public GUISprite SkipButton
    {
        set{ mSkipButton = value; }
    }

    public override void onInitialize()
    {
        mTimer = 0f;
        mUpdateTime = 0f;

        for(int i=0; i<GameData.mBallIsAlive.Length; ++i)
        {
            if(!GameData.mBallIsAlive[i])
            {
                continue;
            }

            Transform ballTransform = GameData.GetBallTransform(i);

            // Each alive ball needs at least one queued entry here, since Peek on an empty Queue
            // throws.
            if(GameData.mBallPositionQueue[i].Peek() == Vector3.zero)
            {
                //新しい座標データがポケットだった場合は、生き残ってる物も殺す
                if(ballTransform != null)
                {
                    BallScript ball = ballTransform.gameObject.GetComponent<BallScript>();
                    if(ball != null)
                    {
                        ball.SelfDestroy = true;
                        Object.Destroy(ballTransform.gameObject);
                    }
                }
                GameData.mBallIsAlive[i] = false;

                continue;
            }

            Transform trans;

            //生き残ったキューから項目がなくなった場合は、トランスフォームは入っているものの、Nullな状態の為、対応が必要
            if(ballTransform == null)
            {
                //再生成する場合は、次撃ってくるかもしれないので、手玉と完成し場合で分岐
                if(i == 0)
                {
                    // The recreated ball is given the loop's next entry just below, the same as a
                    // ball that still exists.
                    trans = mGameScene.CreateHandball();
                }
                else
                {
                    trans = mRuleEventListener.CreateBall(i);
                }
            }
            else
            {
                trans = ballTransform;
            }

            //今のポジションを更新して、キューの最初にするのを繰り返す
            trans.gameObject.transform.position = GameData.mBallPositionQueue[i].Dequeue();
            trans.gameObject.transform.rotation = GameData.mBallRotationQueue[i].Dequeue();
            //再生中は、回転だろうが、移動だろうが、物に移ること（外的）で挙動は変わるはずがないので、コリジョンは消しておく
            trans.gameObject.GetComponent<SphereCollider>().isTrigger = true;
        }

        // Uses the index recorded by the last pocket a ball hit, through HoleScript.
        mGameScene.ChangePreviewCamera(GameData.Instance.previewCameraIdx);

        EventManager.Instance.QueueEvent(mEventBeingShot);

        //スキップボタンを表示させる(解説ありなら表示されない)
        SetIsDrawButton(true);

        Debug.Log("StartPreview");
    }

    public override void onUpdate()
    {
        base.onUpdate();

        //デフォルトが30fpsなのだが、キチンとするために明示
        mUpdateTime += Time.deltaTime;

        // A slot counts as dead when it is not alive, has no transform or has an empty queue.
        int deadBallCount = 0;

        for(int i=0; i<GameData.mBallIsAlive.Length; ++i)
        {
            Transform ballTransform = GameData.GetBallTransform(i);
            if(GameData.mBallIsAlive[i] && ballTransform != null && GameData.mBallPositionQueue[i].Count > 0)
            {
                // Every ball steps in the same frame, because mUpdateTime is reset only after the
                // loop.
                if(mUpdateTime >= 0.033f)
                {
                    ballTransform.gameObject.transform.position = GameData.mBallPositionQueue[i].Dequeue();
                    ballTransform.gameObject.transform.rotation = GameData.mBallRotationQueue[i].Dequeue();

                    // A ball whose queue runs empty counts as dead from the next frame on.
                    if(GameData.mBallPositionQueue[i].Count == 0)
                    {
                        GameData.mBallIsAlive[i] = false;
                    }

                    // Reaching the zero marker written by SendPocketEvent destroys the ball, as if
                    // it fell into the pocket.
                    if( ballTransform.gameObject.transform.position == Vector3.zero )
                    {
                        BallScript ball = ballTransform.gameObject.GetComponent<BallScript>();
                        if( ball != null )
                        {
                            ball.SelfDestroy = true;
                            Object.Destroy( ballTransform.gameObject );
                        }
                    }
                }
            }
            else
            {
                ++deadBallCount;
            }
        }

        // The accumulator is reset once a frame has been advanced, so the replay runs at 30 fps
        // whatever the display's frame rate.
        if(mUpdateTime >= 0.033f)
        {
            mUpdateTime = 0f;
        }

        // mTimer only runs while every slot is dead, so Kill comes 1.5 seconds of frame time after
        // the last ball stops.
        if(deadBallCount == GameData.mBallIsAlive.Length)
        {
            mTimer += Time.deltaTime;
            if (mTimer >= WaitTime)
            {
                Kill();
            }
        }
    }

    public override void Kill()
    {
        // A second call, or a call after the process has stopped being active, does nothing.
        if(IsDead || !mActive)
        {
            return;
        }

        base.Kill();

        for(int i=0; i<GameData.mBallIsAlive.Length; ++i)
        {
            Transform ballTransform = GameData.GetBallTransform(i);

            if(ballTransform != null)
            {
                // Balls the scene counts as pocketed this turn are destroyed, whatever is left in
                // their queues.
                if(mGameScene.GetIsCurrentPocketedBall(i))
                {
                    BallScript ball = ballTransform.GetComponent<BallScript>();
                    ball.SelfDestroy = true;
                    Object.Destroy(ball.gameObject);
                }
                else
                {
                    //インターバル的に抜けてきた場合、最後の座標にして、for文ないのものも殺す
                    if(GameData.mBallPositionQueue[i].Count > 0)
                    {
                        // Drops all but the last entry and applies that one: a queue of 5 loses 4
                        // and the ball jumps to the fifth.
                        while(GameData.mBallPositionQueue[i].Count > 1)
                        {
                            GameData.mBallPositionQueue[i].Dequeue();
                            GameData.mBallRotationQueue[i].Dequeue();
                        }
                        ballTransform.gameObject.transform.position = GameData.mBallPositionQueue[i].Dequeue();
                        ballTransform.gameObject.transform.rotation = GameData.mBallRotationQueue[i].Dequeue();
                    }
                }
                //実際のプレイ中と同じ状態にする
                ballTransform.gameObject.GetComponent<SphereCollider>().isTrigger = false;
            }
        }

        //スキップボタンを非表示にする
        SetIsDrawButton(false);

        EventManager.Instance.QueueEvent(mEventEndPreview);

        Debug.Log("EndPreview");
    }

    /// <summary>
    /// Sets all three draw flags together; does nothing when no skip button was given.
    /// </summary>
    void SetIsDrawButton(bool isDraw)
    {
        if(mSkipButton != null)
        {
            mSkipButton.IsDraw = isDraw;
            mSkipButton.isRestore = isDraw;
            mSkipButton.SetIsDraw(isDraw);
        }
    }
}
