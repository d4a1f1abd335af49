// Stand-in for the game engine's (Unity's) download call, WWW, for a run on this machine: the
// address names a file here (a "file://" address or a plain path), which is read a chunk a frame
// on the frame clock. A missing file gives an error. The bundle it yields has no art, so its Load
// gives blank placeholders, as every AssetBundle here does.
using System.IO;

namespace UnityEngine
{
	public class WWW
	{
		/// <summary>Bytes read each frame.</summary>
		const int ChunkBytes = 4096;

		byte[] mBytes;
		string mError;
		int mStartFrame;
		AssetBundle mAssetBundle;

		public WWW(string url)
		{
			mStartFrame = Engine.frameCount;
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			if (File.Exists(path))
			{
				mBytes = File.ReadAllBytes(path);
			}
			else
			{
				mError = "Couldn't open file " + path;
			}
		}

		/// <summary>Nothing is cached here: every call reads the file again.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		/// <summary>True from the frame after the call once the whole file is read, or at once after an error.</summary>
		public bool isDone
		{
			get
			{
				int frames = Engine.frameCount - mStartFrame;
				return frames > 0 && (mError != null || frames * ChunkBytes >= mBytes.Length);
			}
		}

		public string error
		{
			get { return isDone ? mError : null; }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (mAssetBundle == null && isDone && mError == null)
				{
					mAssetBundle = new AssetBundle();
				}
				return mAssetBundle;
			}
		}
	}
}
