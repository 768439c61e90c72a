using UnityEngine;

/// <summary>
/// A named texture atlas of the GUI; its texture is read from Resources when first needed.
/// </summary>
[System.Serializable]
public class GUI3DAtlas
{
	public string Name;

	/// <summary>
	/// The texture's path under Resources.
	/// </summary>
	public string TexturePath;

	public Texture Texture;

	public void LoadTexture()
	{
		Texture = Resources.Load<Texture2D>(TexturePath);
	}
}
