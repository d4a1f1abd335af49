/*
 * Shows an optional foul sprite while the WaitProcess base (built with 2f) runs, and hides it
 * again in Kill. FoulSprite must be set before initialization; when it is null the process only
 * waits.
 */
using UnityEngine;

public class FoulProcess : WaitProcess
{
    GUISprite mFoulSprite;

    public FoulProcess() : base(2f, 5) { }

    public GUISprite FoulSprite
    {
        get{ return mFoulSprite; }
        set{ mFoulSprite = value; }
    }

    public override void onInitialize()
    {
        base.onInitialize();

        if(mFoulSprite != null)
        {
            mFoulSprite.IsDraw = true;
            mFoulSprite.isRestore = true;
            mFoulSprite.SetIsDraw(true);
        }
    }

    public override void onUpdate()
    {
        base.onUpdate();
    }

    public override void Kill()
    {
        base.Kill();

        if(mFoulSprite != null)
        {
            // Turns off the same three draw flags that onInitialize turned on, in reverse order.
            mFoulSprite.SetIsDraw(false);
            mFoulSprite.isRestore = false;
            mFoulSprite.IsDraw = false;
        }
    }
}
