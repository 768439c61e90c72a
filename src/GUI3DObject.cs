using UnityEngine;

/// <summary>
/// A piece of the 3D GUI: a quad showing its skin's texture. The GUI's units are screen pixels (x right, y up from the
/// bottom-left corner, as Input.mousePosition), so RealPosition and Size give the object's place on the screen.
/// An ObjectSize of zero takes the size from the skin's texture.
/// </summary>
public class GUI3DObject : MonoBehaviour, IGUI3DObject
{
	public GUI3DSkinType Skin = GUI3DSkinType.None;

	public Vector2 ObjectSize = Vector2.zero;

	public bool InvertHorizontalUV;

	public bool AutoAdjustScale;

	/// <summary>
	/// A material of its own instead of the texture's shared one, so the object may change its colours alone.
	/// </summary>
	public bool DuplicateMaterial;

	public Color color = Color.white;

	/// <summary>
	/// The material the object is drawn with: its skin's, or, for an object without a skin, the one it was given.
	/// </summary>
	public Material ImageMaterial;

	private GUI3DPanel panel;

	private bool visible = true;

	protected virtual void Awake()
	{
		if (Skin != GUI3DSkinType.None)
		{
			RefreshMaterial(Skin, true);
		}
		else if (ImageMaterial != null)
		{
			Renderer r = renderer != null ? renderer : gameObject.AddComponent<MeshRenderer>();
			r.sharedMaterial = ImageMaterial;
			RefreshUV();
		}
	}

	public bool IsSkinned
	{
		get { return Skin != GUI3DSkinType.None; }
	}

	public void RefreshMaterial(GUI3DSkinType skin)
	{
		RefreshMaterial(skin, false);
	}

	/// <summary>
	/// Shows another skin; the same skin again only when forced.
	/// </summary>
	public void RefreshMaterial(GUI3DSkinType skin, bool force)
	{
		if (skin == Skin && !force && renderer != null && renderer.sharedMaterial != null)
		{
			return;
		}
		Skin = skin;
		ApplySkin();
	}

	public void RefreshMaterial(string group, string skin)
	{
		RefreshMaterial(GUI3DGlobalParameters.Instance.GetSkinType(group, skin), true);
	}

	/// <summary>
	/// The texture of the skin to show now; interactive objects pick the one of their state.
	/// </summary>
	protected virtual string GetTextureName(GUI3DSkin skin)
	{
		return skin.TextureName;
	}

	protected void ApplySkin()
	{
		GUI3DSkin skin = Skin != GUI3DSkinType.None ? GUI3DGlobalParameters.Instance.GetSkin(Skin) : null;
		string texture = skin != null ? GetTextureName(skin) : null;
		if (skin != null && string.IsNullOrEmpty(texture))
		{
			texture = skin.TextureName;
		}
		Material material = GUI3DGlobalParameters.Instance.GetMaterial(texture, DuplicateMaterial);
		Renderer r = renderer;
		if (r == null)
		{
			if (material == null)
			{
				return;
			}
			r = gameObject.AddComponent<MeshRenderer>();
		}
		r.sharedMaterial = material;
		ImageMaterial = material;
		if (material != null)
		{
			material.color = color;
			if (ObjectSize == Vector2.zero)
			{
				Vector2[] uv = GUI3DGlobalParameters.Instance.GetUV(texture);
				Texture tex = material.mainTexture;
				if (uv != null && uv[1] != Vector2.zero)
					ObjectSize = uv[1];
				else if (tex != null)
					ObjectSize = new Vector2(tex.width, tex.height);
			}
		}
		// A new look does not show a renderer the game turned off; SetVisible shows and hides.
		if (!IsVisible())
			r.enabled = false;
		RefreshUV();
	}

	/// <summary>
	/// Rebuilds the quad: ObjectSize centred on the object, the texture's place mapped onto it (mirrored with InvertHorizontalUV).
	/// </summary>
	public void RefreshUV()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		Mesh mesh = filter.sharedMesh;
		if (mesh == null)
		{
			mesh = new Mesh();
			mesh.name = name;
			filter.sharedMesh = mesh;
		}
		float w = ObjectSize.x * 0.5f;
		float h = ObjectSize.y * 0.5f;
		float left = InvertHorizontalUV ? 1f : 0f;
		float right = 1f - left;
		mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0f), new Vector3(w, -h, 0f), new Vector3(w, h, 0f), new Vector3(-w, h, 0f) };
		mesh.uv = new Vector2[] { new Vector2(left, 0f), new Vector2(right, 0f), new Vector2(right, 1f), new Vector2(left, 1f) };
		mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
	}

	public GUI3DPanel GetPanel()
	{
		if (panel != null)
		{
			return panel;
		}
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			GUI3DPanel p = t.GetComponent<GUI3DPanel>();
			if (p != null)
			{
				return p;
			}
		}
		return null;
	}

	public void SetPanel(GUI3DPanel panel)
	{
		this.panel = panel;
	}

	public Vector3 RealPosition()
	{
		return transform.position;
	}

	/// <summary>
	/// The size on the screen: ObjectSize times the world scale.
	/// </summary>
	public Vector3 Size()
	{
		Vector3 scale = transform.lossyScale;
		return new Vector3(ObjectSize.x * scale.x, ObjectSize.y * scale.y, 0f);
	}

	public Vector3 GetObjectSize()
	{
		return new Vector3(ObjectSize.x, ObjectSize.y, 0f);
	}

	/// <summary>
	/// Lets go of the texture while the object is not needed; ShowTextures takes it again.
	/// </summary>
	public void CleanTextures()
	{
		if (renderer != null)
		{
			renderer.sharedMaterial = null;
		}
	}

	public void ShowTextures()
	{
		ApplySkin();
	}

	/// <summary>
	/// Hidden when it or a GUI object above it is hidden.
	/// </summary>
	public bool IsVisible()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			GUI3DObject o = t.GetComponent<GUI3DObject>();
			if (o != null && !o.visible)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Shows or hides the object with what lies below it; a hidden object takes no input.
	/// </summary>
	public void SetVisible(bool visible)
	{
		this.visible = visible;
		foreach (GUI3DObject o in GetComponentsInChildren<GUI3DObject>(true))
		{
			if (o.renderer != null)
			{
				o.renderer.enabled = o.IsVisible();
			}
		}
	}
}
