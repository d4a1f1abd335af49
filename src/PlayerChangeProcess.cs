/*
 * Plays the turn-change banner, then hands the turn to the next player. The constructor builds,
 * once, three pairs of sprite animations (a black filter, a text banner and an avatar, each with
 * an in half and an out half) plus a wait process built with 1f. onInitialize aims them at the
 * sprites and chains them: filter in, text in, avatar in, wait, avatar out, text out, filter out.
 * Only the first is attached to ParentManager. onUpdate waits until the last animation is done,
 * then Kill switches the current player and chooses the next step from the game phase.
 */
using UnityEngine;

public class PlayerChangeProcess : Process
{
    GameScene mGameScene;
    EventGuide mEventGuide;
    EventPlayerChange mEventPlayerChange;

    PlayerType mNextPlayer;
    GUISprite mBackFilter;
    GUISprite mChangeText;
    GUISprite mAvatarRoot;
    GUISprite mAvatarSprite;
    /// <summary>
    /// Index 0 of each array is the in half, ending with Flag.Stop, and index 1 is the out half,
    /// ending with Flag.Die.
    /// </summary>
    SpriteAnim[] mFilterAnim;
    SpriteAnim[] mTextAnim;
    SpriteAnim[] mAvatarAnim;

    WaitProcess mWaitProcess;

    public PlayerChangeProcess(GameScene scene) : base(4, 0)
    {
        CreateFilterAnim();
        CreateTextAnim();
        CreateAvatarAnim();

        mWaitProcess = new WaitProcess(1f);

        mEventPlayerChange = new EventPlayerChange();

        mEventGuide = new EventGuide();

        mGameScene = scene;
        mEventGuide.Id = GuideType.Banking;
    }

    public PlayerType NextPlayer
    {
        set { mNextPlayer = value; }
    }

    public GUISprite BackFilter
    {
        set { mBackFilter = value; }
    }

    public GUISprite ChangeText
    {
        set { mChangeText = value; }
    }

    /// <summary>
    /// Stores the container sprite; SetupAvatar picks the actual avatar sprite out of it.
    /// </summary>
    public GUISprite AvatarSprite
    {
        set { mAvatarRoot = value; }
    }

    public override void onInitialize()
    {
        // Has to run before the avatar animations below take mAvatarSprite, which is chosen here.
        SetupAvatar();

        //親は、動くアニメーションが、生成する予定のスプライトを引き取る形になる
        mFilterAnim[0].TargetSprite = mBackFilter;
        mFilterAnim[1].TargetSprite = mBackFilter;
        mTextAnim[0].TargetSprite = mChangeText;
        mTextAnim[1].TargetSprite = mChangeText;
        mAvatarAnim[0].TargetSprite = mAvatarSprite;
        mAvatarAnim[1].TargetSprite = mAvatarSprite;
        // The animations and the wait are built only once in the constructor, so they are revived
        // each time this process starts.
        mFilterAnim[0].Revival();
        mFilterAnim[1].Revival();
        mTextAnim[0].Revival();
        mTextAnim[1].Revival();
        mAvatarAnim[0].Revival();
        mAvatarAnim[1].Revival();
        mWaitProcess.Revival();

        //親子関係の設定
        mFilterAnim[0].Next = mTextAnim[0];
        mTextAnim[0].Next = mAvatarAnim[0];
        // The wait sits between the in and out halves and holds the full banner on screen.
        mAvatarAnim[0].Next = mWaitProcess;
        mWaitProcess.Next = mAvatarAnim[1];
        mAvatarAnim[1].Next = mTextAnim[1];
        mTextAnim[1].Next = mFilterAnim[1];

        //子を親に登録する
        ParentManager.Attach(mFilterAnim[0]);

        // Hides the info of the outgoing player; BreakshotStartProcess turns it on again.
        mGameScene.IsDrawInfo(false, mGameScene.CurrentPlayer);
        GameData.Instance.vSE_Play(7);
    }

    public override void onUpdate()
    {
        base.onUpdate();

        //最後のアニメーションが終わったので、こちらも終わり
        if(mFilterAnim[1].Prev == null && !mFilterAnim[1].Attached)
        {
            Kill();
        }
    }

    public override void Kill()
    {
        base.Kill();

        // The current player changes only here, so the whole banner plays while the previous
        // player is still current.
        mGameScene.CurrentPlayer = mNextPlayer;

        // Banking shows the guide or starts the banking shot, BankingEnd starts the break shot,
        // and every other phase queues the player-change event.
        switch(mGameScene.Phase)
        {
            case GamePhase.Banking:
                //プレイヤーの番なら解説を呼ぶ
                if(mNextPlayer == PlayerType.Player && SaveData.Instance.Option.drawGuid)
                {
                    EventManager.Instance.TriggerEvent(mEventGuide);
                }
                else
                {
                    mGameScene.StartBankingShot();
                }
                break;

            case GamePhase.BankingEnd:
                mGameScene.StartBreakshot();
                break;

            default:
                EventManager.Instance.QueueEvent(mEventPlayerChange);
                break;
        }
    }

    /// <summary>
    /// Picks the child sprite named "Avatar" plus the enum value of mNextPlayer, so a value of 1
    /// gives "Avatar1". Only the opponent's sprite gets a new texture region.
    /// </summary>
    void SetupAvatar()
    {
        mAvatarSprite = mAvatarRoot.GetSprite("Avatar" + (int)mNextPlayer);

        //プレイヤー画像は固定
        if(mNextPlayer == PlayerType.Enemy)
        {
            // The opponent icons form a 3x3 grid read row by row: EnemyID 4 gives (120, 120) at
            // base width 480, or (80, 80) times screenRate otherwise. An EnemyID outside 0 to 8 is
            // out of range for these arrays.
            if(GameData.baseScreenWidth == 480)
            {
                int[] iconX = new[] { 0,   120, 240,   0, 120, 240,   0, 120, 240 };
                int[] iconY = new[] { 0,     0,   0, 120, 120, 120, 240, 240, 240 };
                mAvatarSprite.ChangeUV(iconX[NpcData.EnemyID], iconY[NpcData.EnemyID], mAvatarSprite.pixelWidth, mAvatarSprite.pixelHeight);
            }
            else
            {
                int[] iconX = new[] { 0, 80, 160,  0,  80, 160,   0,  80, 160 };
                int[] iconY = new[] { 0,  0,   0, 80,  80,  80, 160, 160, 160 };
                mAvatarSprite.ChangeUV(iconX[NpcData.EnemyID] * mGameScene.screenRate, iconY[NpcData.EnemyID] * mGameScene.screenRate, mAvatarSprite.pixelWidth, mAvatarSprite.pixelHeight);
            }
        }
    }

    /// <summary>
    /// The in half grows the filter's Y scale from 0 to 11 over 0.333 seconds at a fixed X of 42
    /// and stops; the out half shrinks it back to 0 and dies.
    /// </summary>
    void CreateFilterAnim()
    {
        //黒背景
        FrameInfo[] frameInfo = new FrameInfo[2];

        frameInfo[0] = new FrameInfo();
        frameInfo[0].scale = new Vector3(42, 0, 1);
        frameInfo[0].time = 0f;

        frameInfo[1] = new FrameInfo();
        frameInfo[1].scale = new Vector3(42, 11, 1);
        frameInfo[1].time = 0.333f;

        AnimTable[] animTable = new AnimTable[1];
        animTable[0] = new AnimTable();
        animTable[0].frameInfo = frameInfo;
        animTable[0].flag = AnimTable.Flag.Stop;

        mFilterAnim = new SpriteAnim[2];
        mFilterAnim[0] = new SpriteAnim(animTable);

        frameInfo = new FrameInfo[2];

        frameInfo[0] = new FrameInfo();
        frameInfo[0].scale = new Vector3(42, 11, 1);
        frameInfo[0].time = 0f;

        frameInfo[1] = new FrameInfo();
        frameInfo[1].scale = new Vector3(42, 0, 1);
        frameInfo[1].time = 0.333f;

        animTable = new AnimTable[1];
        animTable[0] = new AnimTable();
        animTable[0].frameInfo = frameInfo;
        animTable[0].flag = AnimTable.Flag.Die;

        mFilterAnim[1] = new SpriteAnim(animTable);
    }

    /// <summary>
    /// The in half slides the text from the left to the middle, and the out half carries it on off
    /// to the right. At base width 480 the X goes -165 to 171, then 171 to 645, at Y -366; the
    /// other layout uses two-thirds of these values (-110, 114, 430, Y -244).
    /// </summary>
    void CreateTextAnim()
    {
        //テキスト
        FrameInfo[] frameInfo = new FrameInfo[2];

        frameInfo[0] = new FrameInfo();
        if(GameData.baseScreenWidth == 480)
        {
            frameInfo[0].position = new Vector3(-165, -366, 0);
        }
        else
        {
            frameInfo[0].position = new Vector3(-110, -244, 0);
        }
        frameInfo[0].time = 0f;

        frameInfo[1] = new FrameInfo();
        if(GameData.baseScreenWidth == 480)
        {
            frameInfo[1].position = new Vector3(171, -366, 0);
        }
        else
        {
            frameInfo[1].position = new Vector3(114, -244, 0);
        }
        frameInfo[1].time = 0.333f;

        // Scaling comes after both frames are set so both layouts get the screen rate.
        frameInfo[0].position.x *= GUISprite.ScreenRateV3.x;
        frameInfo[0].position.y *= GUISprite.ScreenRateV3.y;
        frameInfo[1].position.x *= GUISprite.ScreenRateV3.x;
        frameInfo[1].position.y *= GUISprite.ScreenRateV3.y;

        AnimTable[] animTable = new AnimTable[1];
        animTable[0] = new AnimTable();
        animTable[0].frameInfo = frameInfo;
        animTable[0].flag = AnimTable.Flag.Stop;

        mTextAnim = new SpriteAnim[2];
        mTextAnim[0] = new SpriteAnim(animTable);

        frameInfo = new FrameInfo[2];

        frameInfo[0] = new FrameInfo();
        if(GameData.baseScreenWidth == 480)
        {
            frameInfo[0].position = new Vector3(171, -366, 0);
        }
        else
        {
            frameInfo[0].position = new Vector3(114, -244, 0);
        }
        frameInfo[0].time = 0f;

        frameInfo[1] = new FrameInfo();
        if(GameData.baseScreenWidth == 480)
        {
            frameInfo[1].position = new Vector3(645, -366, 0);
        }
        else
        {
            frameInfo[1].position = new Vector3(430, -244, 0);
        }
        frameInfo[1].time = 0.333f;

        frameInfo[0].position.x *= GUISprite.ScreenRateV3.x;
        frameInfo[0].position.y *= GUISprite.ScreenRateV3.y;
        frameInfo[1].position.x *= GUISprite.ScreenRateV3.x;
        frameInfo[1].position.y *= GUISprite.ScreenRateV3.y;

        animTable = new AnimTable[1];
        animTable[0] = new AnimTable();
        animTable[0].frameInfo = frameInfo;
        animTable[0].flag = AnimTable.Flag.Die;

        mTextAnim[1] = new SpriteAnim(animTable);
    }

    /// <summary>
    /// These frames set only times, 0 to 0.3 seconds, and no scale or position. Like the other
    /// pairs, the in half stops and the out half dies.
    /// </summary>
    void CreateAvatarAnim()
    {
        FrameInfo[] frameInfo = new FrameInfo[2];

        frameInfo[0] = new FrameInfo();
        frameInfo[0].time = 0f;

        frameInfo[1] = new FrameInfo();
        frameInfo[1].time = 0.3f;

        AnimTable[] animTable = new AnimTable[1];
        animTable[0] = new AnimTable();
        animTable[0].frameInfo = frameInfo;
        animTable[0].flag = AnimTable.Flag.Stop;

        mAvatarAnim = new SpriteAnim[2];
        mAvatarAnim[0] = new SpriteAnim(animTable);

        frameInfo = new FrameInfo[2];

        frameInfo[0] = new FrameInfo();
        frameInfo[0].time = 0f;

        frameInfo[1] = new FrameInfo();
        frameInfo[1].time = 0.3f;

        animTable = new AnimTable[1];
        animTable[0] = new AnimTable();
        animTable[0].frameInfo = frameInfo;
        animTable[0].flag = AnimTable.Flag.Die;

        mAvatarAnim[1] = new SpriteAnim(animTable);
    }
}
