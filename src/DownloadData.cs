using UnityEngine;

/// <summary>
/// One material whose texture is replaced from the downloaded bundle; an empty slot has no
/// material.
/// </summary>
[System.Serializable]
public struct DownloadData
{
	public string textureName;
	public Material material;
}
