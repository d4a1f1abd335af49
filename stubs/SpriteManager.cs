// Stand-in for SpriteManager and its Sprite, the sprite-batching scripts a Unity project
// carries. No mesh is built (there is no renderer): a sprite keeps its size, draw layer, UVs and
// hidden state, and UVs are computed from the material's texture size (pixel rows from the top).
using UnityEngine;

public class Sprite
{
	public GameObject client;
	public float width;
	public float height;
	public int drawLayer;
	public bool hidden;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	/// <summary>The client's position when the sprite was last transformed.</summary>
	public Vector3 position;

	public void SetDrawLayer(int layer)
	{
		drawLayer = layer;
	}

	public void SetSizeXY(float w, float h)
	{
		width = w;
		height = h;
	}

	public void Transform()
	{
		position = client.transform.position;
	}
}

public class SpriteManager : MonoBehaviour
{
	public Material material;

	public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight, bool billboarded)
	{
		Sprite sprite = new Sprite();
		sprite.client = client;
		sprite.SetSizeXY(width, height);
		sprite.lowerLeftUV = PixelCoordToUVCoord(left, bottom);
		sprite.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		sprite.Transform();
		return sprite;
	}

	public void ShowSprite(Sprite sprite)
	{
		sprite.hidden = false;
	}

	public void HideSprite(Sprite sprite)
	{
		sprite.hidden = true;
	}

	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		Texture tex = material.mainTexture;
		return new Vector2((float)x / tex.width, 1f - (float)y / tex.height);
	}

	public Vector2 PixelSpaceToUVSpace(int width, int height)
	{
		Texture tex = material.mainTexture;
		return new Vector2((float)width / tex.width, (float)height / tex.height);
	}
}
