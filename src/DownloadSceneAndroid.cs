/*
 * Runs the Android download progress screen one frame at a time. Initialize hides every window,
 * records baseline positions for the bar and digits adjusted to screen height, and raises the
 * black mask. Each SelfUpdate reads and changes shared GameData download flags and the frame
 * counter. After a mask period it either leaves for the title scene, advances the progress bar and
 * window, or shows an error window that after ERROR_KEY_WAIT frames also leads to the title scene.
 * DispBarBar and DispNumber depend on the positions captured in Initialize. Those positions and
 * the texture-load flag are static, so they are shared across instances.
 */
using UnityEngine;

/// <summary>
/// DownloadScene
/// </summary>
public class DownloadSceneAndroid : BaseScene
{
    /// <summary>
    /// ダウンロード初期表示(フレーム)
    /// </summary>
    public const int DOWNLOAD_INIT_TIME = 3;

    /// <summary>
    /// ダウンロード完了表示(フレーム)
    /// </summary>
    public const int DOWNLOADED_TIME = 10;

    /// <summary>
    /// エラーキー待ち時間(フレーム)
    /// </summary>
    public const int ERROR_KEY_WAIT = 300;

    /// <summary>
    /// バースピード
    /// </summary>
    public const int BAR_SPEED = 2;

    /// <summary>
    /// 待ち時間
    /// </summary>
    public const int DOWNLOAD_CHK_TIME = 100;

    /// <summary>
    /// ダウンロードタイムアウト時間
    /// </summary>
    public const int DOWNLOAD_TIME_OUT = 300;

    /// <summary>
    /// Upper bound for the bar count and the displayed percentage. DispNumber divides by it to get
    /// the hundreds digit.
    /// </summary>
    public const int DOWNLOAD_BAR_MAX = 100;
    // バーのレートの変更
    private float mBarRate = 1.735f;

    /// <summary>
    /// RootSprite（ダウンロード中アニメーション表示用）
    /// </summary>
    public GUISprite rootSprite = null;

    /// <summary>
    /// 初期化するカメラ
    /// </summary>
    public Camera initCamera;

    /// <summary>
    /// エラー表示時間
    /// </summary>
    private int errorTim = 0;

    /// <summary>
    /// 言語テクスチャ表示用
    /// </summary>
    private static bool changeTexture = false;

    /// <summary>
    /// Overwritten in Initialize and again on every DispBarBar call.
    /// </summary>
    public string textureSize = "320";
    /// <summary>
    /// Bar Y baseline, captured by SetBarPos during Initialize. DispBarBar places the bar at this Y
    /// plus its screen offset.
    /// </summary>
    private static float mInitBarPosY;
    // バーの初期表示座標
    private static float mInitPosX = 72;
    private static float mInitNumPos;

    /// <summary>
    /// Both flags only latch to true, once the bundle appears or the download is done, and stay set
    /// for the instance.
    /// </summary>
    private bool bundleChk = false;
    private bool doneChk = false;

    // ProcessManager
    private ProcessManager mProcessManager;

    // フェードイベントリスナ
    private TitleEventListener mTitleEventListener;

    /// <summary>
    /// 初期化フラグ
    /// </summary>
    private bool mIsInitialized = false;

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // SelfUpdate ticks this manager, so Initialize must run before the first update.
        mProcessManager = new ProcessManager();

        textureSize = GameData.GetTextureSize();
        // textureSize must already be set here, because DispOffWindow and SetBarPos build sprite
        // names from it. SetBarPos also records the bar's Y.
        DispOffWindow();
        SetBarPos();

        GUISprite main = rootSprite.GetSprite("MainMenu");
        GUISprite bar = main.GetSprite("Bar_" + textureSize);
        Vector3 barPos = bar.transform.position;
        // The default of 72 is replaced by the bar's world X. Because the field is static, each
        // new instance overwrites it again. DispBarBar also writes world positions against this
        // value.
        mInitPosX = barPos.x;

        if ("480" == GameData.GetTextureSize())
        {
            // For 480 textures the rate goes from 1.735 to 1.74. mBarRate is an instance field, so
            // this addition does not pile up across instances.
            mBarRate += 0.005f;
        }

        if ((Application.platform == RuntimePlatform.Android)
        && ("480" == GameData.GetTextureSize())
        && (Screen.height <= 854))
        {
            // On Android with 480 textures and a screen at most 854 high, the three digits drop by
            // 16. DispBarBar gives the bar the same -16. At exactly 854, SetBarPos's offset is
            // (854 − 854) × 1.5 = 0, so only this shift applies.
            float offset = -16f;
            GUISprite num = main.GetSprite("Number0_" + textureSize);
            Vector3 pos = num.transform.position;
            num.transform.position = new Vector3(pos.x, pos.y+offset, pos.z);

            num = main.GetSprite("Number1_" + textureSize);
            pos = num.transform.position;
            num.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);

            num = main.GetSprite("Number2_" + textureSize);
            pos = num.transform.position;
            num.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);
        }
        
        // The mask covers the screen from the first frame.
        DispMask(true);
    }

    /// <summary>
    /// 継承先の実行処理
    /// </summary>
    public override void SelfUpdate()
    {
        base.SelfUpdate();
        if(!GameData.IsDownloadResourceUse())
        {
            // When download resources are not in use, every frame goes straight to the title
            // scene, before any texture load.
            GoTitle();
            return;
        }
        // NOTE:設定するテキストおよびUVの取得
        if (!changeTexture)
        {
            // The flag is static and only ever set, so only the first update of the first instance
            // loads the language textures.
            changeTexture = true;
            SetDownloadTexture();
        }

        
        bool isStart = false;
        bool isDownloadEnd = false;
        bool isLoadEnd = false;

        GUISprite main = rootSprite.GetSprite("MainMenu");
        // The counter is shared through GameData, and every threshold below is measured against
        // it.
        GameData.downloadTime++;

        if(GameData.downloadTime == 2)
        {
            // The counter equals 2 only on the second frame it is counted. That frame turns off
            // the init camera and starts the fade-out with the fade's own duration.
            initCamera.enabled = false;
            DownloadFade.Instance.FadeOut(DownloadFade.Instance.time);
        }

        // DLバンドル on
        if (false == bundleChk)
        {
            if (GameData.DownloadBundle != null)
            {
                bundleChk = true;
            }
        }

        // DL完了 on
        if (false == doneChk)
        {
            if (GameData.downloadIsDone == true)
            {
                doneChk = true;
            }
        }

        //ダウンロードウィンドウを表示する前の制御
        if (GameData.downloadTime < DOWNLOAD_TIME_OUT/6)
        {
            // DOWNLOAD_TIME_OUT / 6 is 50 in integer division, so counts below 50 show only the
            // mask.
            DispMask(true);
        }
        else
        {
            // UnityCachingクラス対応に問題あるために強制的に「メモリキャッシュ」から「ファイルキャッシュ」に切り替えた。
            // すると、2回目起動に場合、キャッシュが正常に動作しなくなってしまう。
            // そのため、1回目でファイルだけ正常に作られた状態でダウンロード不備のフレームが続いてしまう。
            if (GameData.downloadCashEnd == -1)
            {
                // A downloadCashEnd of -1 takes this branch and removes the mask.
                DispMask(false);
            }
            else if ((GameData.downloadCashEnd - GameData.downloadCashStart >= 1)
            && (GameData.downloadCashEnd - GameData.downloadCashStart <= DOWNLOADED_TIME))
            {
                // A cache end minus start of 1 to DOWNLOADED_TIME (10) keeps the mask on. A
                // missing bundle marks failure, except when IsDevAndroid is true.
                DispMask(true);
                if (GameData.DownloadBundle == null)
                {
                    if (false == GameData.IsDevAndroid())
                    {
                        GameData.downloadIsFailed = true;
                    }
                }
                else
                {
                    if ((GameData.downloadIsDone)
                    && (GameData.GetBundleLangauge() == GameData.GetDefaultLangauge()))
                    {
                    }
                }
            }
            else
            {
                DispMask(false);
            }

            int lenTime = 0;
            if("320" == GameData.GetTextureSize())
            {
                // With 320 textures the check threshold moves from 100 to 100 + 200 = 300 frames.
                lenTime = 200;
            }
            if (GameData.downloadTime >= DOWNLOAD_CHK_TIME + lenTime)
            {
                // After the threshold, a missing bundle marks failure, again except when
                // IsDevAndroid is true.
                if (GameData.DownloadBundle == null)
                {
                    if (false == GameData.IsDevAndroid())
                    {
                        GameData.downloadIsFailed = true;
                    }
                }
                else
                {
                    if ((GameData.downloadIsDone)
                    && (GameData.GetBundleLangauge() == GameData.GetDefaultLangauge()))
                    {
                        // A finished download with a matching bundle language ends at once up to
                        // count 400. Past 400 it ends only once the bar count has reached
                        // DOWNLOAD_BAR_MAX.
                        if (GameData.downloadTime <= 400)
                        {
                            isDownloadEnd = true;
                        }
                        else if (GameData.downloadBarCnt >= DOWNLOAD_BAR_MAX)
                        {
                            isDownloadEnd = true;
                        }
                    }
                }

                if ((GameData.downloadIsDone) && (GameData.DownloadBundle == null))
                {
                    // Done with no bundle counts as failure even when IsDevAndroid is true.
                    GameData.downloadIsFailed = true;
                }
            }

            if(isDownloadEnd)
            {
                // The return skips the process and event ticks on this frame.
                GoTitle();
                return;
            }
            if (!GameData.downloadIsFailed)
            {
                // ダウンロード中
                if (GameData.downloadState == DownloadState.Downloading || GameData.downloadState == DownloadState.Load || GameData.downloadState == DownloadState.End)
                {
                    if (!GameData.downloadIsFailed)
                    {
                        if (GameData.downloadIsDone && (GameData.downloadTime < DOWNLOAD_TIME_OUT / 6 * 2))
                        {
                            // DOWNLOAD_TIME_OUT / 6 * 2 is 100. A download that finishes earlier
                            // jumps the counter to 100 so the window branch below runs
                            // immediately.
                            GameData.downloadTime = DOWNLOAD_TIME_OUT / 6 * 2;
                        }

                        // The progress window is shown only from count 100 onward.
                        if(DOWNLOAD_TIME_OUT / 6 * 2 <= GameData.downloadTime)
                        { 
                            // 初期アニメーション。
                            main.GetSprite("ErrorWindow_" + textureSize).isDraw = false;
                            main.GetSprite("ErrorWindow_" + textureSize).SetIsDraw(false);

                            main.GetSprite("Window_" + textureSize).isDraw = true;
                            main.GetSprite("Window_" + textureSize).SetIsDraw(true);

                            if ((GameData.downloadIsDone == true))
                            {
                                bool isOk = false;

                                if(GameData.DownloadBundle != null)
                                {
                                    isOk = true;
                                }

                                // The enclosing check already requires downloadIsDone, so isOk
                                // ends true and the bar advances on each such frame.
                                if(GameData.downloadIsDone == true)
                                {
                                    isOk = true;
                                }

                                if (isOk)
                                {
                                    // Below DOWNLOAD_INIT_TIME the bar rises by 1, then by
                                    // BAR_SPEED, giving 0, 1, 2, 3, 5, 7, …
                                    if (GameData.downloadBarCnt >= DOWNLOAD_INIT_TIME)
                                    {
                                        GameData.downloadBarCnt += BAR_SPEED;
                                    }
                                    else
                                    {
                                        GameData.downloadBarCnt++;
                                    }

                                    if (GameData.downloadIsDone != true)
                                    {
                                        DispMask(false);
                                        DispDownloadWindow(GameData.downloadBarCnt);
                                    }
                                }
                            }
                        }

                    }

                    if (GameData.downloadBarCnt >= DOWNLOAD_BAR_MAX)
                    {
                        // Steps of 2 can pass the maximum, for example 99 to 101, so the count is
                        // held at 100.
                        GameData.downloadBarCnt = DOWNLOAD_BAR_MAX;
                    }
                }

                if (GameData.downloadBarCnt >= DOWNLOAD_BAR_MAX && GameData.downloadState == DownloadState.End)
                {
                    // Both a full bar and the End state are needed. NotDownload, below, leaves
                    // whatever the count.
                    GoTitle();
                }
                else
                {
                    if (GameData.downloadState == DownloadState.NotDownload)
                    {
                        GoTitle();
                    }
                }
            }
            else   // ダウンロードエラーのとき
            {
                Debug.Log("error!!");
                DispMask(false);

                // エラー時は文字表示しない。
                main.GetSprite("Window_" + textureSize).isDraw = false;
                main.GetSprite("Window_" + textureSize).SetIsDraw(false);

                // 絶対重複表示するわけがないBar&Numberは消す
                main.GetSprite("Window_320").isDraw = false;
                main.GetSprite("Window_320").SetIsDraw(false);

                main.GetSprite("Window_640").isDraw = false;
                main.GetSprite("Window_640").SetIsDraw(false);

                main.GetSprite("Number0_320").SetIsDraw(false);
                main.GetSprite("Number1_320").SetIsDraw(false);
                main.GetSprite("Number2_320").SetIsDraw(false);
                main.GetSprite("Number0_640").SetIsDraw(false);
                main.GetSprite("Number1_640").SetIsDraw(false);
                main.GetSprite("Number2_640").SetIsDraw(false);

                main.GetSprite("Bar_320").SetIsDraw(false);
                main.GetSprite("Bar_640").SetIsDraw(false);

                if (GameData.IsDevAndroid())
                {
                    // When IsDevAndroid is true, the 480 window, digits and bar are hidden as
                    // well.
                    main.GetSprite("Window_480").isDraw = false;
                    main.GetSprite("Window_480").SetIsDraw(false);
                    main.GetSprite("Number0_480").SetIsDraw(false);
                    main.GetSprite("Number1_480").SetIsDraw(false);
                    main.GetSprite("Number2_480").SetIsDraw(false);
                    main.GetSprite("Bar_480").SetIsDraw(false);
                    main.GetSprite("Bar_480").SetIsDraw(false);
                }

                // The current size's error window is enabled after all the hides above, so it
                // stays visible.
                main.GetSprite("ErrorWindow_" + textureSize).isDraw = true;
                main.GetSprite("ErrorWindow_" + textureSize).SetIsDraw(true);

                // キャンセル時の表示回避
                DispBarBar(0);
                // A zero-width bar and digit UVs set back to 0 mean no leftover progress shows
                // behind the error window.
                DispNumber(0);

                if (errorTim < ERROR_KEY_WAIT)
                {
                    errorTim++;
                }
                else
                {
                    // After ERROR_KEY_WAIT (300) error frames, the error is recorded in GameData
                    // and the scene moves on to the title instead of quitting.
                    GameData.downloadResourceError = true;
                    GoTitle();
                }
            }
        }
        if (false == GameData.IsDevAndroid())
        {
            // Non-dev builds tick processes and events every frame. IsDevAndroid builds tick them
            // only with 480 textures.
            mProcessManager.UpdateProcesses();

            // 全てのEventを時間経過を通知する
            EventManager.Instance.Tick();
        }
        else 
        {
            if(GameData.GetTextureSize() == "480")
            {
                mProcessManager.UpdateProcesses();

                // 全てのEventを時間経過を通知する
                EventManager.Instance.Tick();
            }
        }
    }

    /// <summary>
    /// ダウンロードシーンの次へ
    /// </summary>
    public void GoTitle()
    {
        // GoTitle starts the fade-out with the fade's own duration before shared textures are set
        // and the Title scene is requested.
        DownloadFade.Instance.FadeOut(DownloadFade.Instance.time);
        GameData.Instance.SetCommonTexture();
        GameData.SceneChange(SceneType.Title);
    }

    /// <summary>
    /// Masks the disp.
    /// </summary>
    /// <param name="display">If set to <c>true</c> the mask is displayed.</param>
    public void DispMask(bool display)
    {
        GUISprite main = rootSprite.GetSprite("MainMenu");

        if (display)
        {
            // The mask's isDraw field and SetIsDraw both receive the argument.
            main.GetSprite("MaskBlack").isDraw = display;
            main.GetSprite("MaskBlack").SetIsDraw(display);
        }
        else
        {
            main.GetSprite("MaskBlack").isDraw = display;
            main.GetSprite("MaskBlack").SetIsDraw(display);
        }
    }

    /// <summary>
    /// ウィンドウ表示設定
    /// </summary>
    public void DispWaku()
    {
        GUISprite main = rootSprite.GetSprite("MainMenu");

        // The three size checks are separate ifs on exact strings, so a size other than "320",
        // "480" or "640" shows nothing. Each branch also hides that size's error window.
        if (GameData.GetTextureSize() == "320")
        {
            // 表示                               
            main.GetSprite("ErrorWindow_320").SetIsDraw(false);
            main.GetSprite("Window_320").isDraw = true;
            main.GetSprite("Window_320").SetIsDraw(true);
            main.GetSprite("Bar_320").SetIsDraw(true);
            main.GetSprite("Number0_320").SetIsDraw(true);
            main.GetSprite("Number1_320").SetIsDraw(true);
            main.GetSprite("Number2_320").SetIsDraw(true);
        }
        if (GameData.GetTextureSize() == "480")
        {
            // 表示
            main.GetSprite("ErrorWindow_480").SetIsDraw(false);
            main.GetSprite("Window_480").isDraw = true;
            main.GetSprite("Window_480").SetIsDraw(true);
            main.GetSprite("Bar_480").SetIsDraw(true);
            main.GetSprite("Number0_480").SetIsDraw(true);
            main.GetSprite("Number1_480").SetIsDraw(true);
            main.GetSprite("Number2_480").SetIsDraw(true);
        }
        if (GameData.GetTextureSize() == "640")
        {
            // 表示
            main.GetSprite("ErrorWindow_640").SetIsDraw(false);
            main.GetSprite("Window_640").isDraw = true;
            main.GetSprite("Window_640").SetIsDraw(true);
            main.GetSprite("Bar_640").SetIsDraw(true);
            main.GetSprite("Number0_640").SetIsDraw(true);
            main.GetSprite("Number1_640").SetIsDraw(true);
            main.GetSprite("Number2_640").SetIsDraw(true);
        }
    }

    /// <summary>
    /// バーバー表示
    /// </summary>
    /// <param name="bar">Bar.</param>
    public void DispBarBar(int bar)
    {
        // 実デバイス用
        float magnification;
        if("480" == GameData.GetTextureSize())
        {
            // Magnification changes only the height. For 320 the height is 16 × 1.0 = 16, for 480
            // it is 16 × 1.5 = 24, and for other sizes it is 14 × 2.0 = 28.
            magnification = 3.0f * 0.5f;
        }
        else if("320" == GameData.GetTextureSize())
        {
            magnification = 2.0f * 0.5f;
        }
        else
        {
            magnification = 4.0f * 0.5f;
        }


        textureSize = GameData.GetTextureSize();
        float barCnt = bar;
        // バーのサイズ固定
        float scale = 1.5f;
        // Width is bar × mBarRate × scale. For example, 50 at 480 gives 50 × 1.74 × 1.5 = 130.5,
        // and 50 at 320 gives 50 × 1.735 = 86.75.
        if ("480" == GameData.GetTextureSize())
        {
            scale = 1.5f;
        }
        else
        {
            scale = 1f;
        }

        float offset = 0f;
        if ((Application.platform == RuntimePlatform.Android)
        && ("480" == GameData.GetTextureSize())
        && (Screen.height <= 854))
        {
            // This is the same short-screen condition and -16 that Initialize applied to the
            // digits, which keeps the bar aligned with them.
            offset = -16f;
        }

        GUISprite main = rootSprite.GetSprite("MainMenu");

        GUISprite bar1Sprite = main.GetSprite("Bar_" + textureSize);
        if ("320" == GameData.GetTextureSize() || "480" == GameData.GetTextureSize())
        {
            bar1Sprite.ChangeSize(barCnt * mBarRate * scale, 16f * magnification);
        }
        else
        {
            bar1Sprite.ChangeSize(barCnt * mBarRate * scale, 14f * magnification);
        }

        Vector3 barPos = bar1Sprite.transform.position;

        // The X position is the left anchor plus half the width; the Y takes the short-screen offset.
        if (("480" == GameData.GetTextureSize()) && (Screen.height >= 854))
        {
            // Continuing the 480 example, X = mInitPosX + 65.25.
            bar1Sprite.transform.position = (new Vector3(
                 (mInitPosX + (barCnt * mBarRate * scale) * 0.5f)
                 , mInitBarPosY + offset, barPos.z));
        }
        else
        {
            bar1Sprite.transform.position = (new Vector3(
                 (mInitPosX + (barCnt * mBarRate * scale) * 0.5f)
                 , mInitBarPosY + offset, barPos.z));
        }

        // TransformSprite runs after the new position is written.
        bar1Sprite.TransformSprite();

        bar1Sprite.SetIsDraw(false);
    }

    /// <summary>
    /// ダウンロード中画面を表示。
    /// </summary>
    /// <param name="bar">Bar.</param>
    public void DispDownloadWindow(int bar)
    {
        // 初期ウインドウを表示しない。
        DispOffWindow();
        // Everything is hidden first and only the current size's set is shown again. The bar and
        // digits are then sized for the given count.
        DispWaku();

        GUISprite main = rootSprite.GetSprite("MainMenu");

        //ダウンロード中
        DispBarBar(bar);
        DispNumber(bar);
    }

    /// <summary>
    /// 数値表示
    /// </summary>
    /// <param name="drawBarCnt">Draw bar cnt.</param>
    public void DispNumber(int drawBarCnt)
    {
        GUISprite main = rootSprite.GetSprite("MainMenu");

        float unitAdd = 0;

        // 数値1の参照 [%] 一桁目
        int hundred = 0;
        string size = GameData.GetTextureSize();
        if (drawBarCnt >= DOWNLOAD_BAR_MAX)
        {
            // Counts above the maximum are treated as 100.
            drawBarCnt = DOWNLOAD_BAR_MAX;
        }

        // Hundreds digit: 1 only at 100, because the count is clamped above.
        hundred = drawBarCnt / DOWNLOAD_BAR_MAX;
        GUISprite nmb0 = main.GetSprite("Number0_" + size);
        // The UV x is pixelX plus pixelWidth times the digit, which picks that digit's cell.
        nmb0.ChangeUV(nmb0.pixelX + nmb0.pixelWidth * hundred, nmb0.pixelY, nmb0.pixelWidth, nmb0.pixelHeight);
        if (hundred == 0)
        {
            nmb0.SetIsDraw(false);
        }
        else
        {
            nmb0.SetIsDraw(false);
        }

        // 数値2の参照 [%] 二桁目
        int tenth = drawBarCnt / 10;
        // At 100 the tens value is 10, which is mapped to 0, so 100 gives digits 1, 0, 0. For
        // example, 47 gives 0, 4, 7.
        if (10 == tenth)
        {
            tenth = 0;
        }

        GUISprite nmb1 = main.GetSprite("Number1_" + size);
        nmb1.ChangeUV(nmb1.pixelX + nmb1.pixelWidth * tenth, nmb1.pixelY, nmb1.pixelWidth, nmb1.pixelHeight);

        // 表示制御
        if (hundred == 0 && tenth == 0)
        {
            nmb1.SetIsDraw(false);
        }
        else
        {
            nmb1.SetIsDraw(false);
        }

        // 数値3の参照 [%] 一桁目
        int indvl = drawBarCnt % 10;
        GUISprite nmb2 = main.GetSprite("Number2_" + size);
        nmb2.ChangeUV(nmb2.pixelX + nmb2.pixelWidth * indvl, nmb2.pixelY, nmb2.pixelWidth, nmb2.pixelHeight);

        // 描画設定
        nmb2.SetIsDraw(false);
    }

    /// <summary>
    /// ウインドウの文字変更
    /// </summary>
    public void DispOffWindow()
    {
        GUISprite main = rootSprite.GetSprite("MainMenu");

        // The 320 and 640 sets are always hidden, and the 480 set only when IsDevAndroid is true.
        // Windows get both isDraw and SetIsDraw, while digits and bars get only SetIsDraw.
        main.GetSprite("ErrorWindow_320").isDraw = false;
        main.GetSprite("ErrorWindow_320").SetIsDraw(false);

        main.GetSprite("ErrorWindow_640").isDraw = false;
        main.GetSprite("ErrorWindow_640").SetIsDraw(false);

        main.GetSprite("Window_320").isDraw = false;
        main.GetSprite("Window_320").SetIsDraw(false);

        main.GetSprite("Window_640").isDraw = false;
        main.GetSprite("Window_640").SetIsDraw(false);

        main.GetSprite("Number0_320").SetIsDraw(false);
        main.GetSprite("Number1_320").SetIsDraw(false);
        main.GetSprite("Number2_320").SetIsDraw(false);
        main.GetSprite("Number0_640").SetIsDraw(false);
        main.GetSprite("Number1_640").SetIsDraw(false);
        main.GetSprite("Number2_640").SetIsDraw(false);

        main.GetSprite("Bar_320").SetIsDraw(false);
        main.GetSprite("Bar_640").SetIsDraw(false);

        if (GameData.IsDevAndroid())
        {
            main.GetSprite("ErrorWindow_480").isDraw = false;
            main.GetSprite("ErrorWindow_480").SetIsDraw(false);

            main.GetSprite("Window_480").isDraw = false;
            main.GetSprite("Window_480").SetIsDraw(false);

            main.GetSprite("Number0_480").SetIsDraw(false);
            main.GetSprite("Number1_480").SetIsDraw(false);
            main.GetSprite("Number2_480").SetIsDraw(false);

            main.GetSprite("Bar_480").SetIsDraw(false);
        }
    }

    /// <summary>
    /// 言語テクスチャを設定する。
    /// </summary>
    public void SetDownloadTexture()
    {
        string lang = null;

        // 言語ごとのテクスチャ設定
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS codes map as in the iOS branch of the other scene, with "en" as the fallback.
            lang = Binding.CurrentLanguage();
            if (lang == "de")
            {
                lang = "de";
            }
            else if (lang == "es")
            {
                lang = "es";
            }
            else if (lang == "fr")
            {
                lang = "fr";
            }
            else if (lang == "it")
            {
                lang = "it";
            }
            else if (lang == "pt" || lang == "pt-PT")
            {
                lang = "bp";
            }
            else if (lang == "zh-Hans")
            {
                lang = "chs";
            }
            else if (lang == "zh-Hant")
            {
                lang = "cht";
            }
            else if (lang == "ko")
            {
                lang = "kr";
            }
            else
            {
                lang = "en";
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // SystemLanguage enum names map to texture codes. "Chinese" becomes "chs", and any
            // unlisted language, Japanese included, becomes "en".
            lang = Application.systemLanguage.ToString();
            if (lang == "German")
            {
                lang = "de";
            }
            else if (lang == "French")
            {
                lang = "fr";
            }
            else if (lang == "Italian")
            {
                lang = "it";
            }
            else if (lang == "Korean")
            {
                lang = "kr";
            }
            else if (lang == "Portuguese")
            {
                lang = "bp";
            }
            else if (lang == "Spanish")
            {
                lang = "es";
            }
            else if (lang == "Chinese")
            {
                lang = "chs";
            }
            else
            {
                lang = "en";
            }
        }
        else
        {
            lang = "en";
        }

        string size = GameData.GetTextureSize();
        string textureUrl = "Texture/download_" + lang + "_" + size;

        GUISprite main = rootSprite.GetSprite("MainMenu");
        GUISprite errorWindow = main.GetSprite("ErrorWindow_" + size);
        errorWindow.LoadTexture(textureUrl);
        // Both windows get the same texture, but only the progress window starts visible. The
        // error window waits for a failure.
        errorWindow.IsDraw = false;
        errorWindow.SetIsDraw(false);

        GUISprite window = main.GetSprite("Window_" + size);
        window.LoadTexture(textureUrl);
        window.IsDraw = true;
        window.SetIsDraw(true);
    }

    /// <summary>
    /// サイズを合わせる
    /// </summary>
    private void SetBarPos()
    {
        float offset = 0f;
        if (("480" == GameData.GetTextureSize()) && (Screen.height >= 854))
        {
            // With 480 textures and a screen at least 854 high, the offset is (854 − H) × 1.5. For
            // example, H = 1280 gives −639. At exactly 854 it is 0.
            offset = 854 - Screen.height;
            offset *= 1.5f;
        }

        GUISprite main = rootSprite.GetSprite("MainMenu");
        GUISprite num = main.GetSprite("Number0_" + textureSize);
        Vector3 pos = num.transform.position;        
        num.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);
        num.TransformSprite();

        num = main.GetSprite("Number1_" + textureSize);
        pos = num.transform.position;
        num.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);
        num.TransformSprite();

        num = main.GetSprite("Number2_" + textureSize);
        pos = num.transform.position;
        num.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);
        num.TransformSprite();

        // The bar itself is not moved. Only its Y is stored as the baseline DispBarBar positions
        // against.
        num = main.GetSprite("Bar_" + textureSize);
        pos = num.transform.position;

        mInitBarPosY = pos.y;
    }
}
