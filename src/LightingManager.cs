/*
 * Keeps the scene light, the sky tint, the terrain materials and the registered character
 * materials in step with three tracked colours times a brightness factor. TintSceneTowards starts
 * an eased colour move that Update advances each frame, and SetBrightness starts a separate
 * brightness move. Both moves end in Apply, which writes every target. Reset returns brightness to
 * 1 and the colours to their defaults, and Initialize calls it so the scene starts from the
 * default colours.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Colours the scene: the light, the sky and the terrain materials (and the character's materials
/// with the scene colour). Tints ease from the current colours to a target over a given time, and
/// a brightness level (the GUI dims the world behind menus) scales them all.
/// </summary>
public class LightingManager : MonoBehaviorSingleton<LightingManager>
{
	public Light sceneLight;
	public Material skyboxMaterial;
	public Material[] terrainMaterials;

	public Color DefaultColor = Color.white;
	public Color DefaultSkyboxColor = Color.white;
	public Color DefaultTerrainColor = Color.white;
	public Color DefaultCavesColor = Color.gray;
	public Color DefaultCavesSkyboxColor = Color.gray;

	private List<Material> characterMaterials = new List<Material>();

	private Color sceneColor;
	private Color skyboxColor;
	private Color terrainColor;
	/// <summary>
	/// These hold the start and end colours of the current tint move. TintSceneTowards captures
	/// them, so the lerp runs from wherever the colours were, even in the middle of a move.
	/// </summary>
	private Color fromSceneColor, fromSkyboxColor, fromTerrainColor;
	private Color toSceneColor, toSkyboxColor, toTerrainColor;
	private float transitionTime;
	private float transitionElapsed;
	private bool transitionActive;

	private float brightness = 1f;
	private float fromBrightness = 1f;
	private float toBrightness = 1f;
	private float brightnessTime;
	private float brightnessElapsed;
	/// <summary>
	/// False leaves the sky at full brightness (a weather keeps its own sky colour).
	/// </summary>
	private bool brightnessAffectsSkybox = true;

	protected override void Initialize()
	{
		Reset();
	}

	public void Reset()
	{
		transitionActive = false;
		brightness = fromBrightness = toBrightness = 1f;
		brightnessElapsed = brightnessTime = 0f;
		brightnessAffectsSkybox = true;
		ResetToDefaultColors();
	}

	public void ResetToDefaultColors()
	{
		transitionActive = false;
		sceneColor = DefaultColor;
		skyboxColor = DefaultSkyboxColor;
		terrainColor = DefaultTerrainColor;
		Apply();
	}

	public void TintSceneTowards(Color scene, Color skybox, Color terrain, float time)
	{
		fromSceneColor = sceneColor;
		fromSkyboxColor = skyboxColor;
		fromTerrainColor = terrainColor;
		toSceneColor = scene;
		toSkyboxColor = skybox;
		toTerrainColor = terrain;
		transitionTime = time;
		transitionElapsed = 0f;
		transitionActive = true;
		// With zero or negative time the move finishes at once: UpdateTransition sees that
		// transitionTime is not above 0, uses t = 1 and clears transitionActive.
		if (time <= 0f) {
			UpdateTransition(0f);
		}
	}

	public void TintSceneTowardsDefaultColors(float time)
	{
		TintSceneTowards(DefaultColor, DefaultSkyboxColor, DefaultTerrainColor, time);
	}

	public bool IsTransitionActive()
	{
		return transitionActive;
	}

	public void SetBrightness(float level, float time, bool affectSkybox)
	{
		fromBrightness = brightness;
		toBrightness = level;
		brightnessTime = time;
		brightnessElapsed = 0f;
		brightnessAffectsSkybox = affectSkybox;
		// A zero time sets the brightness now. Otherwise Update eases it: going from 1 to 0.5 over
		// 2 s, it reads 0.75 after 1 s.
		if (time <= 0f) {
			brightness = level;
		}
		Apply();
	}

	public void RegisterCharacterMaterials(Renderer[] renderers)
	{
		for (int i = 0; i < renderers.Length; i++) {
			// Renderer.material gives each renderer its own material instance, and the Contains
			// check keeps each material registered only once.
			if (renderers[i] != null && renderers[i].material != null && !characterMaterials.Contains(renderers[i].material)) {
				characterMaterials.Add(renderers[i].material);
			}
		}
		Apply();
	}

	public void ClearCharacterMaterials()
	{
		characterMaterials.Clear();
	}

	public void Update()
	{
		if (transitionActive) {
			UpdateTransition(Time.deltaTime);
		}

		// This runs until brightness equals the target. Mathf.Lerp clamps its t, so once
		// brightnessTime has passed the value lands exactly on toBrightness and the block stops.
		if (brightness != toBrightness) {
			brightnessElapsed += Time.deltaTime;
			brightness = brightnessTime > 0f ? Mathf.Lerp(fromBrightness, toBrightness, brightnessElapsed / brightnessTime) : toBrightness;
			Apply();
		}
	}

	private void UpdateTransition(float deltaTime)
	{
		transitionElapsed += deltaTime;
		float t = transitionTime > 0f ? Mathf.Clamp01(transitionElapsed / transitionTime) : 1f;
		sceneColor = Color.Lerp(fromSceneColor, toSceneColor, t);
		skyboxColor = Color.Lerp(fromSkyboxColor, toSkyboxColor, t);
		terrainColor = Color.Lerp(fromTerrainColor, toTerrainColor, t);
		if (t >= 1f) {
			transitionActive = false;
		}
		Apply();
	}

	private void Apply()
	{
		// Multiplying a colour also scales its alpha, so the alpha is restored from the unscaled
		// colour.
		Color scene = sceneColor * brightness;
		scene.a = sceneColor.a;
		if (sceneLight != null) {
			sceneLight.color = scene;
		}

		if (skyboxMaterial != null) {
			Color sky = brightnessAffectsSkybox ? skyboxColor * brightness : skyboxColor;
			sky.a = skyboxColor.a;
			skyboxMaterial.SetColor("_Tint", sky);
		}

		if (terrainMaterials != null) {
			Color terrain = terrainColor * brightness;
			terrain.a = terrainColor.a;
			for (int i = 0; i < terrainMaterials.Length; i++) {
				terrainMaterials[i].color = terrain;
			}
		}

		for (int i = 0; i < characterMaterials.Count; i++) {
			// Characters take the dimmed scene colour, not the terrain colour.
			characterMaterials[i].color = scene;
		}
	}
}
