/*
 * Starts the break shot. Initialization fires the event that creates the target balls and switches
 * to the top camera, and after one second of frame time the process kills itself. Kill creates the
 * cue ball and passes control on. For the player it shows the placement area, then either the
 * guide or the placing step depending on the save option. For the opponent it places the cue ball
 * and shoots, and in both cases the info display is turned back on for the current player.
 */
using UnityEngine;

public class BreakshotStartProcess : Process
{
    GameScene mScene;
    EventGuide mEventGuide;
    EventCreateTargetBalls mEventCreateTargetBalls;
    float mElapsedTime;

    public BreakshotStartProcess(GameScene scene) : base(3, 0)
    {
        mScene = scene;

        mEventGuide = new EventGuide();
        mEventGuide.Id = GuideType.PutHead;

        mEventCreateTargetBalls = new EventCreateTargetBalls();
    }

    public override void onInitialize()
    {
        EventManager.Instance.TriggerEvent(mEventCreateTargetBalls);

        mScene.ChangeTopCamera();

        // Reset here so a reused process waits its full second again.
        mElapsedTime = 0f;
    }

    public override void onUpdate()
    {
        base.onUpdate();

        mElapsedTime += Time.deltaTime;
        if (mElapsedTime >= 1f)
        {
            Kill();
        }
    }

    public override void Kill()
    {
        base.Kill();

        //手玉は常に生成し、プレイヤーの場合のみ配置エリアを生成する
        mScene.CreateHandball();
        if (mScene.CurrentPlayer == PlayerType.Player)
        {
            mScene.CreatePutArea(false);

            if (SaveData.Instance.Option.drawGuid)
            {
                EventManager.Instance.QueueEvent(mEventGuide);
            }
            else
            {
                mScene.StartPutProcess();
            }
        }
        else
        {
            mScene.ChangeTopCamera();
            mScene.PutBreakshotEnemy();
            mScene.EnemyShot();
        }

        mScene.IsDrawInfo(true, mScene.CurrentPlayer);
    }
}
