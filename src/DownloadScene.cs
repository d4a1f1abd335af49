/*
 * Runs a download progress screen one frame at a time. Each SelfUpdate call advances the shared
 * GameData.downloadTime counter and reads the shared download flags and state. From these it shows
 * a black mask, a progress window with a bar and a three-digit percentage, or an error window. It
 * moves to the title scene when the bar reaches 100 with the state at End, or at once when the
 * state is NotDownload. Initialize must run first, because it creates the process manager that
 * SelfUpdate ticks and reads the size string that forms sprite names such as "Window_320". After
 * ERROR_KEY_WAIT error frames the application quits.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// DownloadScene
/// </summary>
public class DownloadScene : BaseScene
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
    public const int DOWNLOAD_CHK_TIME = 200;

    public const int DOWNLOAD_TIME_OUT = 300;

    // バーレートの変更
    private const float mBarRate = 0.885f;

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
    private bool changeTexture = false;

    // ProcessManager
    private ProcessManager mProcessManager;

    // フェードイベントリスナ
    private TitleEventListener mTitleEventListener;

    /// <summary>
    /// 初期化フラグ
    /// </summary>
    private bool mIsInitialized = false;

    // バーの初期表示座標
    private float mInitPos = 72;
    /// <summary>
    /// Size suffix for sprite names such as "Bar_" and "Window_". It keeps "320" until Initialize
    /// replaces it with GameData.GetTextureSize().
    /// </summary>
    private string textureSize = "320";

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // SelfUpdate calls UpdateProcesses on this object every frame, so Initialize has to run
        // before the first update.
        mProcessManager = new ProcessManager();
        // This value is read only once. SetDownloadTexture and DispWindow ask
        // GameData.GetTextureSize() again on each call.
        textureSize = GameData.GetTextureSize();
    }

    /// <summary>
    /// 継承先の実行処理
    /// </summary>
    public override void SelfUpdate()
    {
        base.SelfUpdate();

        // NOTE:設定するテキストおよびUVの取得
        if (!changeTexture)
        {
            // The flag is set before loading, so the language textures load only on the first
            // update of this instance.
            changeTexture = true;
            SetDownloadTexture();
        }
        initCamera.enabled = false;

        bool isStart = false;
        bool isDownloadEnd = false;
        // isLoadEnd becomes true only in the cache-timing branch below, when a bundle exists. It
        // later forces the bar to 100.
        bool isLoadEnd = false;

        GUISprite main = rootSprite.GetSprite("MainMenu");
        // The counter lives in GameData and is not reset here. Every threshold below (100,
        // DOWNLOAD_CHK_TIME) is measured against it.
        GameData.downloadTime++;

        //ダウンロードウィンドウを表示する前の制御
        if (GameData.downloadTime < 100)
        {
            // While the counter is below 100, only the black mask is drawn and no download check
            // runs.
            main.GetSprite("MaskBlack").isDraw = true;
            main.GetSprite("MaskBlack").SetIsDraw(true);
        }
        else
        {

            // UnityCachingクラス対応に問題あるために強制的に「メモリキャッシュ」から「ファイルキャッシュ」に切り替えた。
            // すると、2回目起動に場合、キャッシュが正常に動作しなくなってしまう。
            // そのため、1回目でファイルだけ正常に作られた状態でダウンロード不備のフレームが続いてしまう。

            if ((GameData.downloadCashEnd == -1))
            {
                // A downloadCashEnd of -1 takes this branch and uncovers the screen.
                main.GetSprite("MaskBlack").isDraw = false;
                main.GetSprite("MaskBlack").SetIsDraw(false);
            }
            else if ((GameData.downloadCashEnd - GameData.downloadCashStart >= 1)
            && (GameData.downloadCashEnd - GameData.downloadCashStart <= DOWNLOADED_TIME))
            {
                // A cache end minus start of 1 to DOWNLOADED_TIME (10) keeps the mask on. For
                // example, start 40 and end 45 give 5. A missing bundle then marks failure, and a
                // present one ends loading.
                main.GetSprite("MaskBlack").isDraw = true;
                main.GetSprite("MaskBlack").SetIsDraw(true);

                if (GameData.DownloadBundle == null)
                {
                    GameData.downloadIsFailed = true;
                }
                else
                {
                    isLoadEnd = true;
                }
            }
            else
            {
                main.GetSprite("MaskBlack").isDraw = false;
                main.GetSprite("MaskBlack").SetIsDraw(false);
            }

            if ((GameData.downloadTime >= DOWNLOAD_CHK_TIME)
            && (GameData.DownloadBundle == null))           //2回目起動の際はなるはず
            {
                // From DOWNLOAD_CHK_TIME (200) frames on, a still-missing bundle marks failure.
                // This class only ever sets downloadIsFailed, never clears it.
                GameData.downloadIsFailed = true;
            }

            if (!GameData.downloadIsFailed)
            {
                // Normal path: show the root and the progress window for the current size, and
                // hide its error window.
                rootSprite.SetIsDraw(true);
                main.GetSprite("ErrorWindow_" + textureSize).isDraw = false;
                main.GetSprite("ErrorWindow_" + textureSize).SetIsDraw(false);

                main.GetSprite("Window_" + textureSize).isDraw = true;
                main.GetSprite("Window_" + textureSize).SetIsDraw(true);

                if (GameData.downloadState == DownloadState.Downloading
                 || GameData.downloadState == DownloadState.Load
                 || GameData.downloadState == DownloadState.End)
                {
                    if (!GameData.downloadIsFailed)
                    {
                        // The bar starts moving only after DOWNLOAD_CHK_TIME frames. Below
                        // DOWNLOAD_INIT_TIME it rises by 1, then by BAR_SPEED. The sequence
                        // 0,1,2,3,5,…,99,101 reaches the clamp after 52 advancing frames.
                        if (GameData.downloadTime >= DOWNLOAD_CHK_TIME)
                        {
                            // 初期アニメーション。
                            if (GameData.downloadBarCnt >= DOWNLOAD_INIT_TIME)
                            {
                                GameData.downloadBarCnt += BAR_SPEED;
                            }
                            else
                            {
                                GameData.downloadBarCnt++;
                            }
                        }

                        // DispWindow runs after the visibility settings above and re-enables every
                        // sprite of the current size before DispBar sizes the bar and digits.
                        DispWindow();
                        DispBar();
                    }

                    if (isLoadEnd)
                    {
                        // A finished load jumps the bar straight to full.
                        GameData.downloadBarCnt = 100;
                    }
                    
                    if (GameData.downloadBarCnt >= 100)
                    {
                        // BAR_SPEED steps can overshoot, for example 99 + 2 = 101, so the count is
                        // held at 100.
                        GameData.downloadBarCnt = 100;
                    }
                }

                if (GameData.downloadBarCnt >= 100 && GameData.downloadState == DownloadState.End)
                {
                    // Both conditions are needed: a full bar alone does not leave the scene while
                    // the state is Downloading or Load.
                    GoTitle();
                }
                else
                {
                    if (GameData.downloadState == DownloadState.NotDownload)
                    {
                        // NotDownload leaves at once, whatever the bar count is.
                        GoTitle();
                    }
                }
            }
            else   // ダウンロードエラーのとき
            {
                main.GetSprite("MaskBlack").isDraw = false;
                main.GetSprite("MaskBlack").SetIsDraw(false);

                main.GetSprite("ErrorWindow_" + textureSize).isDraw = true;
                main.GetSprite("ErrorWindow_" + textureSize).SetIsDraw(true);

                main.GetSprite("Window_" + textureSize).isDraw = false;
                main.GetSprite("Window_" + textureSize).SetIsDraw(false);

                // Both fixed-size windows, digits and bars are hidden by name, then the current
                // size's digits and bar, so only the error window stays visible.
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

                main.GetSprite("Number0_" + textureSize).SetIsDraw(false);
                main.GetSprite("Number1_" + textureSize).SetIsDraw(false);
                main.GetSprite("Number2_" + textureSize).SetIsDraw(false);
                main.GetSprite("Bar_" + textureSize).SetIsDraw(false);

                if (errorTim < ERROR_KEY_WAIT)
                {
                    // errorTim is per instance and counts error frames. After ERROR_KEY_WAIT (300)
                    // of them the application quits, and the return skips the process and event
                    // ticks for that frame.
                    errorTim++;
                }
                else
                {
                    // 強制終了
                    Application.Quit();
                    return;
                }
            }
        }

        // These ticks also run during mask-only frames and error frames.
        mProcessManager.UpdateProcesses();

        // 全てのEventを時間経過を通知する
        EventManager.Instance.Tick();
    }

    /// <summary>
    /// ダウンロードシーンの次へ
    /// </summary>
    public void GoTitle()
    {
        // Shared textures are set before the dashboard opens and the Title scene is requested.
        GameData.Instance.SetCommonTexture();

        JalsatoController.OpenDashboard();
        GameData.SceneChange(SceneType.Title);
    }

    /// <summary>
    /// 数値表示用画像
    /// </summary>
    public void DispBar()
    {
        GUISprite main = rootSprite.GetSprite("MainMenu");

        // This works on a local copy, so clamping it here leaves the shared count unchanged.
        int drawBarCnt = GameData.downloadBarCnt;

        // 最小値を0にする
        if(drawBarCnt < DOWNLOAD_INIT_TIME)
        {
            // Counts 0 to 2 draw as 0, so the first ramp steps show an empty bar.
            drawBarCnt = 0;
        }

        //最大が100
        if (drawBarCnt >= 100)
        {
            drawBarCnt = 100;
        }

        // バーの変更
        GUISprite bar = main.GetSprite("Bar_" + textureSize);
        // Width is count × 2 × 0.885. For example, 50 gives 88.5 and 100 gives 177. Height stays
        // at 16.
        bar.ChangeSize(drawBarCnt * 2 * mBarRate, 16);
        bar.SetIsDraw(true);

        Vector3 barPos = bar.transform.localPosition;
        // X is mInitPos plus half the width, for example 72 + 88.5 / 2 = 116.25, so the position
        // moves by half of each width change.
        bar.transform.localPosition = new Vector3(mInitPos + (drawBarCnt * 2 * mBarRate) * 0.5f, barPos.y, barPos.z);
        bar.TransformSprite();

        // 数値1の参照
        int spNum1 = drawBarCnt / 100;
        GUISprite nmb0 = main.GetSprite("Number0_" + textureSize);
        // The UV x is the sprite's pixelX plus pixelWidth times the digit, which picks that
        // digit's cell.
        nmb0.ChangeUV(nmb0.pixelX + nmb0.pixelWidth * spNum1, nmb0.pixelY, nmb0.pixelWidth, nmb0.pixelHeight);
        if (spNum1 == 0)
        {
            nmb0.SetIsDraw(false);
        }
        else
        {
            nmb0.SetIsDraw(true);
        }

        // Tens digit for 0–99. At 100 it would be 10, which is mapped to 0, so 100 reads 1, 0, 0.
        int spNum2 = drawBarCnt / 10;
        // 表示範囲を超えないように。 一応
        if (spNum2 == 10)
        {
            spNum2 = 0;
        }

        GUISprite nmb1 = main.GetSprite("Number1_" + textureSize);
        nmb1.ChangeUV(nmb1.pixelX + nmb1.pixelWidth * spNum2, nmb1.pixelY, nmb1.pixelWidth, nmb1.pixelHeight);
        
        // 表示制御
        if (spNum1 == 0 && spNum2 == 0)
        {
            nmb1.SetIsDraw(false);
        }
        else
        {
            nmb1.SetIsDraw(true);
        }

        // The ones digit is always drawn, so an empty bar still shows "0".
        int spNum3 = drawBarCnt % 10;
        GUISprite nmb2 = main.GetSprite("Number2_" + textureSize);
        nmb2.ChangeUV(nmb2.pixelX + nmb2.pixelWidth * spNum3, nmb2.pixelY, nmb2.pixelWidth, nmb2.pixelHeight);
        nmb2.SetIsDraw(true);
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
            // iOS language codes map to texture codes: "pt" and "pt-PT" become "bp", zh-Hans
            // becomes "chs", zh-Hant becomes "cht", "ko" becomes "kr", and anything else falls
            // back to "en".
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
            // On Android the SystemLanguage enum name is used as it is, so the path ends up like
            // "Texture/download_French_320".
            lang = Application.systemLanguage.ToString();
        }
        else
        {
            lang = "en";
        }

        string size = GameData.GetTextureSize();
        // For example, French iOS at size 640 gives "Texture/download_fr_640".
        string textureUrl = "Texture/download_" + lang + "_" + size;

        GUISprite main = rootSprite.GetSprite("MainMenu");
        GUISprite errorWindow = main.GetSprite("ErrorWindow_" + size);
        // Both windows receive the same texture and start visible. SelfUpdate then hides whichever
        // one the current state does not need.
        errorWindow.LoadTexture(textureUrl);
        errorWindow.IsDraw = true;
        errorWindow.SetIsDraw(true);

        GUISprite window = main.GetSprite("Window_" + size);
        window.LoadTexture(textureUrl);
        window.IsDraw = true;
        window.SetIsDraw(true);
    }

    /// <summary>
    /// ウインドウの文字変更
    /// </summary>
    public void DispWindow()
    {
        GUISprite main = rootSprite.GetSprite("MainMenu");

        // The 320 and 640 sets are hidden first, then the current size's set is shown. The 480 set
        // is only ever shown here.
        main.GetSprite("ErrorWindow_320").SetIsDraw(false);
        main.GetSprite("Window_320").SetIsDraw(false);
        main.GetSprite("Bar_320").SetIsDraw(false);
        main.GetSprite("Number0_320").SetIsDraw(false);
        main.GetSprite("Number1_320").SetIsDraw(false);
        main.GetSprite("Number2_320").SetIsDraw(false);

        main.GetSprite("ErrorWindow_640").SetIsDraw(false);
        main.GetSprite("Window_640").SetIsDraw(false);
        main.GetSprite("Bar_640").SetIsDraw(false);
        main.GetSprite("Number0_640").SetIsDraw(false);
        main.GetSprite("Number1_640").SetIsDraw(false);
        main.GetSprite("Number2_640").SetIsDraw(false);

        // Any size string other than "320" or "480" falls through to the 640 sprites.
        if (GameData.GetTextureSize() == "320")
        {
            // 表示
            main.GetSprite("ErrorWindow_320").SetIsDraw(true);
            main.GetSprite("Window_320").SetIsDraw(true);
            main.GetSprite("Bar_320").SetIsDraw(true);
            main.GetSprite("Number0_320").SetIsDraw(true);
            main.GetSprite("Number1_320").SetIsDraw(true);
            main.GetSprite("Number2_320").SetIsDraw(true);
        }
        else if (GameData.GetTextureSize() == "480")
        {
            // 表示
            main.GetSprite("ErrorWindow_480").SetIsDraw(true);
            main.GetSprite("Window_480").SetIsDraw(true);
            main.GetSprite("Bar_480").SetIsDraw(true);
            main.GetSprite("Number0_480").SetIsDraw(true);
            main.GetSprite("Number1_480").SetIsDraw(true);
            main.GetSprite("Number2_480").SetIsDraw(true);

        }
        else
        {
            // 表示
            main.GetSprite("ErrorWindow_640").SetIsDraw(true);
            main.GetSprite("Window_640").SetIsDraw(true);
            main.GetSprite("Bar_640").SetIsDraw(true);
            main.GetSprite("Number0_640").SetIsDraw(true);
            main.GetSprite("Number1_640").SetIsDraw(true);
            main.GetSprite("Number2_640").SetIsDraw(true);
        }
    }
}
