// Stand-in for the game engine's (Unity's) audio, textures, materials, GUI overlay and asset
// loading. There is no renderer and no art: Resources.Load and AssetBundle.Load give blank
// placeholders, and a played sound is only recorded on the host (Engine.sounds).
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; a placeholder clip lasts one second.</summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public void PlayOneShot(AudioClip clip)
		{
			Engine.sounds.Add(clip.name);
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class TextAsset : Object
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public static class GUI
	{
		public static Color color = Color.white;

		/// <summary>Nothing is drawn: there is no renderer.</summary>
		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	static class Placeholder
	{
		/// <summary>A blank texture (512 x 512) or a one-second silent clip, named for the asset asked for.</summary>
		internal static Object Make(string name, Type type)
		{
			Object o = type == typeof(AudioClip) ? (Object)new AudioClip() : new Texture2D(512, 512);
			o.name = name;
			return o;
		}
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			return Placeholder.Make(path, systemTypeInstance);
		}
	}

	/// <summary>The downloaded language bundle; the host hands one in as the downloader would.</summary>
	public class AssetBundle : Object
	{
		public Object Load(string name, Type type)
		{
			return Placeholder.Make(name, type);
		}
	}
}
