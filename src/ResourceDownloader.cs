using UnityEngine;
using System.Collections;

/// <summary>
/// Downloads the resource bundle of the game's language from the resource server while the
/// download scene waits, and hands the scene what it reads: GameData.downloadState,
/// downloadCashStart/End, DownloadBundle, the bundle's language and downloadIsDone.
/// </summary>
public class ResourceDownloader : MonoBehaviour
{
	private const int BundleVersion = 1;
	private const string BundleExtension = ".unity3d";

	/// <summary>
	/// The resource server's address, ending in "/"; a bundle is named "&lt;language&gt;.unity3d".
	/// </summary>
	public string serverUrl;

	void Start()
	{
		if (!GameData.IsDownloadResourceUse())
		{
			GameData.downloadState = DownloadState.NotDownload;
			return;
		}
		StartCoroutine(Download(GameData.GetLangauge()));
	}

	/// <summary>
	/// A bundle already in the cache loads within a few frames, which the scenes take as a cache
	/// hit. A failed download leaves DownloadBundle null for the scenes' error paths.
	/// </summary>
	IEnumerator Download(string lang)
	{
		GameData.downloadState = DownloadState.Downloading;
		GameData.downloadCashStart = Time.frameCount;
		WWW www = WWW.LoadFromCacheOrDownload(serverUrl + lang + BundleExtension, BundleVersion);
		while (!www.isDone)
		{
			yield return null;
		}
		GameData.downloadCashEnd = Time.frameCount;

		GameData.downloadState = DownloadState.Load;
		if (www.error == null)
		{
			GameData.DownloadBundle = www.assetBundle;
			GameData.SetBundleLangauge(lang);
		}
		else
		{
			Debug.Log("download error: " + www.error);
		}
		yield return null;

		GameData.downloadState = DownloadState.End;
		GameData.downloadIsDone = true;
	}
}
