/*
 * Shows a pocketed-ball sprite with a shrinking pulse: its scale starts at 2 and falls linearly to
 * 1 over one second, then the process kills itself. The constructor scales the given position by
 * the screen rate; that position is applied only in nine-ball mode. The id becomes the sprite's
 * draw layer, and Sprite must be set before initialization.
 */
using UnityEngine;

public class PlayerPocketProcess : Process
{
    private const float EndTime = 1f;
    private const float AddScale = 1f;

    GUISprite mSprite;
    Vector3 mPosition;
    float mElapsedTime;

    short mPositionId;

    public PlayerPocketProcess(Vector3 pos, int id) : base(4, 0)
    {
        mPosition = pos;
        mPositionId = (short)id;

        mPosition.x *= GUISprite.ScreenRateV3.x;
        mPosition.y *= GUISprite.ScreenRateV3.y;
    }

    public GUISprite Sprite
    {
        get{ return mSprite; }
        set{ mSprite = value; }
    }

    public override void onInitialize()
    {
        if(GameData.isNineball)
        {
            //9ballの場合、演出はやらないので、変にやるとポケットし終えた時点での表示となってしまうため、
            //演出の際に入る表示に固定することで回避
            mSprite.transform.position = mPosition;
        }

        //スプライトは初期で非表示の為、かならずここで必要なデータを入力する必要がある
        mSprite.IsDraw = true;
        mSprite.isRestore = true;
        mSprite.DrawLayer = mPositionId;

        mElapsedTime = 0f;

        GameData.Instance.vSE_Play(4);
    }

    public override void onUpdate()
    {
        base.onUpdate();

        mElapsedTime += Time.deltaTime;
        // At 0.25 seconds timeRate is 0.75 and the scale is 1.75; after one second add is clamped
        // to 0, leaving scale 1.
        float timeRate = 1f - mElapsedTime / EndTime;
        float add = AddScale * timeRate;
        add = (add < 0f) ? 0f : add;
        mSprite.transform.localScale = new Vector3(1f + add, 1f + add, 1f);
        mSprite.TransformSprite();

        if (mElapsedTime >= EndTime)
        {
            Kill();
        }
    }
}
