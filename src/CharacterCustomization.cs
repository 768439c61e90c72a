using UnityEngine;

/// <summary>
/// The look a character's vehicles take: the prefab and skin of its snowmobile, jetpack and bird.
/// A null prefab or skin keeps the default one.
/// </summary>
public class CharacterCustomization
{
	public GameObject snowmobilePrefab;
	public Texture snowmobileSkin;
	public GameObject jetpackPrefab;
	public Texture jetpackSkin;
	public GameObject birdPrefab;
	public Texture birdSkin;
}
