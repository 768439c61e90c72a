using UnityEngine;

/// <summary>
/// The player's character standing in the main menu. Its renderers take the high quality material
/// while the quality setting gives high quality shading (as the vehicles' do), and their own one
/// otherwise; the settings screen tells it when the quality changes.
/// </summary>
public class MainMenuPlayer : MonoBehaviorSingleton<MainMenuPlayer>
{
	public Renderer[] renderers = new Renderer[0];
	public Material highQualityMaterial;

	private Material[] ownMaterials;

	protected override void Initialize()
	{
		ownMaterials = new Material[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			ownMaterials[i] = renderers[i].sharedMaterial;
		}
	}

	public void Start()
	{
		OnQualityChanged();
	}

	public void OnQualityChanged()
	{
		bool high = highQualityMaterial != null && QualityManager.HasHighQualityShading();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sharedMaterial = high ? highQualityMaterial : ownMaterials[i];
		}
	}
}
