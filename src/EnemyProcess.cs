/*
 * Shows the opponent as thinking, waits 1.5 seconds of frame time, then in Kill shows the opponent
 * shooting and runs the shot. mTime restarts at zero on each initialization.
 */
using UnityEngine;

public class EnemyProcess : Process
{
    GameScene mGameScene;
    float mTime;

    public EnemyProcess(GameScene scene) : base(2, 0)
    {
        mGameScene = scene;
    }

    public override void onInitialize()
    {
        mTime = 0f;
        mGameScene.DrawEnemyInfoThink();
    }

    public override void onUpdate()
    {
        base.onUpdate();

        mTime += Time.deltaTime;

        if (mTime >= 1.5f)
        {
            Kill();
        }
    }

    public override void Kill()
    {
        base.Kill();

        mGameScene.DrawEnemyInfoShot();
        mGameScene.ExecEnemyShot();
    }
}
