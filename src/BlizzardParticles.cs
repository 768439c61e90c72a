using UnityEngine;

/// <summary>
/// The blizzard's snow around the camera (CameraWeatherEffects.blizzard).
/// </summary>
public class BlizzardParticles : MonoBehaviour
{
}
