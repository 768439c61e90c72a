using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The GUI's resources: the skins of the skin file (Resources "GUI3D/" + SkinFile, read by GUI3DSkin.ParseText), the atlases,
/// and one material per texture (texture "GUI3D/" + name from Resources). A skin file the parser refuses leaves no skins.
/// </summary>
public class GUI3DGlobalParameters : MonoBehaviorSingletonGUI3D<GUI3DGlobalParameters>
{
	public string SkinFile = "skins";

	public GUI3DAtlas[] Atlases = new GUI3DAtlas[0];

	private GUI3DSkin[] skins = new GUI3DSkin[0];
	private readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
	private readonly HashSet<string> volatileTextures = new HashSet<string>();

	protected override void Initialize()
	{
		skins = new GUI3DSkin[0];
		TextAsset file = Resources.Load<TextAsset>("GUI3D/" + SkinFile);
		if (file == null)
		{
			Debug.LogError("Missing skin file GUI3D/" + SkinFile);
			return;
		}
		GUI3DSkin[] parsed = GUI3DSkin.ParseText(file.text);
		if (parsed == null)
		{
			Debug.LogError("The skin file GUI3D/" + SkinFile + " could not be read");
			return;
		}
		skins = parsed;
	}

	public GUI3DSkin GetSkin(string group, string name)
	{
		foreach (GUI3DSkin skin in skins)
		{
			if (skin.Group == group && skin.SkinName == name)
				return skin;
		}
		return null;
	}

	public GUI3DSkin GetSkin(GUI3DSkinType type)
	{
		foreach (GUI3DSkin skin in skins)
		{
			if (skin.id == (int)type)
				return skin;
		}
		return null;
	}

	/// <summary>
	/// None when the group has no such skin.
	/// </summary>
	public GUI3DSkinType GetSkinType(string group, string name)
	{
		GUI3DSkin skin = GetSkin(group, name);
		return skin != null ? (GUI3DSkinType)skin.id : GUI3DSkinType.None;
	}

	public string[] GetGroups()
	{
		List<string> groups = new List<string>();
		foreach (GUI3DSkin skin in skins)
		{
			if (!groups.Contains(skin.Group))
				groups.Add(skin.Group);
		}
		return groups.ToArray();
	}

	public string[] GetSkinsList(string group)
	{
		List<string> names = new List<string>();
		foreach (GUI3DSkin skin in skins)
		{
			if (skin.Group == group)
				names.Add(skin.SkinName);
		}
		return names.ToArray();
	}

	public GUI3DAtlas GetAtlas(string name)
	{
		foreach (GUI3DAtlas atlas in Atlases)
		{
			if (atlas != null && atlas.Name == name)
				return atlas;
		}
		return null;
	}

	/// <summary>
	/// The shared material of a texture, or a copy of it for an object that changes its colours. Null for an empty name.
	/// </summary>
	public Material GetMaterial(string textureName, bool duplicate)
	{
		if (string.IsNullOrEmpty(textureName))
			return null;
		Material material;
		if (!materials.TryGetValue(textureName, out material))
		{
			material = new Material(Shader.Find("GUI3D/Transparent"));
			material.name = textureName;
			material.mainTexture = Resources.Load<Texture2D>("GUI3D/" + textureName);
			materials[textureName] = material;
		}
		return duplicate ? new Material(material) : material;
	}

	/// <summary>
	/// The texture's place in its texture: offset and size in pixels; a zero size is the whole texture. Every texture here is
	/// a texture of its own, so the place is the whole of it.
	/// </summary>
	public Vector2[] GetUV(string textureName)
	{
		if (string.IsNullOrEmpty(textureName))
			return null;
		return new Vector2[] { Vector2.zero, Vector2.zero };
	}

	/// <summary>
	/// Loads the material of the HD skin; if the HD skin is missing, the low one is loaded instead. A volatile one is dropped
	/// again by ClearVolatileTexture.
	/// </summary>
	public void LoadHDMaterial(GUI3DSkinType hdSkin, GUI3DSkinType lowSkin, bool isVolatile)
	{
		GUI3DSkin skin = GetSkin(hdSkin) ?? GetSkin(lowSkin);
		if (skin == null)
			return;
		GetMaterial(skin.TextureName, false);
		if (isVolatile && !string.IsNullOrEmpty(skin.TextureName))
			volatileTextures.Add(skin.TextureName);
	}

	/// <summary>
	/// Drops the material of a volatile skin (volatile in the skin file, or loaded as volatile), so its texture is loaded
	/// again on next use.
	/// </summary>
	public void ClearVolatileTexture(GUI3DSkin skin)
	{
		if (skin == null || string.IsNullOrEmpty(skin.TextureName) || !(skin.IsVolatile || volatileTextures.Contains(skin.TextureName)))
			return;
		volatileTextures.Remove(skin.TextureName);
		Material material;
		if (materials.TryGetValue(skin.TextureName, out material))
		{
			Resources.UnloadAsset(material.mainTexture);
			materials.Remove(skin.TextureName);
		}
	}
}
