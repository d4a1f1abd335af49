/*
 * Shows a full-screen fade overlay with a loading icon. Awake registers the single instance and
 * stretches the GUITexture over the screen. FadeIn and FadeOut start an iTween alpha tween on this
 * GameObject, and iTween calls a completion method by name when it ends. OnGUI draws the loading
 * icon in the bottom-right corner at the overlay's current alpha, so the icon fades with it.
 */
using UnityEngine;
using System.Collections;

// ロードFade
public class DownloadFade : MonoBehaviour {

    public Texture   loadingTexture;     // ローディングのテクスチャ

    public float     time = 3f;          // FADEの時間
    public string    textureSize = "_320"; // テクスチャのサイズ

    /// <summary>
    /// Set in Awake, so it is null until some instance has woken; the instance that wakes last
    /// replaces any earlier one.
    /// </summary>
    private static DownloadFade mInstance;

    public static DownloadFade Instance { get { return mInstance; } }

    private Texture2D mHelpTexture; // アニメーションしていくテクスチャ。

	private const sbyte HelpMaxIdx = 7;

    #region MonoBehaviour functions

	void Awake()
    {
        mInstance = this;
        // Covers the whole screen at wake-up; the overlay is not resized if the screen size
        // changes later.
        guiTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    // GUI更新
    void OnGUI()
    {
        if (loadingTexture == null)
        {
            return;
        }

        // 読み込み中のテクスチャを表示
        Rect rect = new Rect(Screen.width - loadingTexture.width,
                             Screen.height - loadingTexture.height,
                             loadingTexture.width, loadingTexture.height);

        // Takes alpha from the GUITexture that iTween animates, so the icon appears and disappears
        // in step with the overlay.
        GUI.color = new Color(Color.white.r, Color.white.g, Color.white.b, guiTexture.color.a);
        // Resets the global GUI tint so later OnGUI drawing is not faded too.
        GUI.DrawTexture(rect, loadingTexture); GUI.color = Color.white;
    }
    #endregion

    #region Public functions

    // フェードイン
    public void FadeIn(float time)
    {
        FadeStart("FadeInEnd", 1.0f, time);
    }

    // フェードアウト
    public void FadeOut(float time)
    {
        FadeStart("FadeOutEnd", 0f, time);
    }

    /// <summary>
    /// onComplete must name a method on this GameObject. alpha is the target value: 1 is opaque and
    /// 0 is transparent.
    /// </summary>
    public void FadeStart(string onComplete, float alpha, float time)
    {
        Hashtable ht = iTween.Hash("alpha", alpha, "time", time, "oncomplete", onComplete);
        iTween.FadeTo(gameObject, ht);
    }
    #endregion

    #region Private function

    // フェードインの完了時に行う処理
    private void FadeInEnd()
    {
    }

    // フェードアウトの完了時に行う処理
    private void FadeOutEnd()
    {
        mHelpTexture = null;
    }
    #endregion
}
