/*
 * Detaches the weather particle rig from its parent, makes it trail that parent smoothly each
 * frame, and sets emission rates by quality level. Snowfall emits only while the player is under
 * open sky with no portal or other weather active. Ashes and rainfall start with emission off, and
 * their objects are deactivated entirely when weather particles are unavailable.
 */
using UnityEngine;

public class SnowfallBehaviour : MonoBehaviour
{
    public ParticleSystem snowfall;
    public ParticleSystem ashes;
    public ParticleSystem rainfall;
    private Vector3 velocity;
    private Transform parentTransform;

    public SnowfallBehaviour()
    {
        return;
    }

    private void Start()
    {
        this.parentTransform = this.transform.parent;
        // Unparenting lets the rig lag behind through SmoothDamp instead of moving rigidly with
        // the parent, which is kept as the follow target.
        this.transform.parent = null;
        if (QualityManager.HasWeatherParticles())
        {
            if (QualityManager.GetQuality() == Quality.ULTRA)
            {
                this.snowfall.emissionRate = 150f;
            }
            if (QualityManager.GetQuality() == Quality.HIGH)
            {
                this.ashes.emissionRate = 150f;
                this.rainfall.emissionRate = 150f;
            }
            this.ashes.enableEmission = false;
            this.rainfall.enableEmission = false;
        }
        else
        {
            this.ashes.gameObject.SetActive(false);
            this.rainfall.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        PlayerAvatar playerAvatar = CharHelper.GetAvatar();
        if (!playerAvatar)
        {
            return;
        }

        this.transform.position = Vector3.SmoothDamp(this.transform.position, this.parentTransform.position, ref this.velocity, 0.1f);
        // Rotation follows only while the player is alive, so the rig keeps its last orientation
        // after death.
        if (playerAvatar.Alive)
        {
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, this.parentTransform.rotation, 0.1f);
        }

        var chunk = playerAvatar.physics.lastChunkBelowHitInfo.chunk;
        // No chunk under the player, a roofed chunk, a big cave, a portal or an active weather
        // each turn snowfall off.
        if (chunk == null
            || chunk.sidewallMeshGenerator.hasCeiling
            || (chunk.extraSidewallMeshGenerator != null && chunk.extraSidewallMeshGenerator.type == ExtraSidewallMeshGeneratorType.BigCave)
            || MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal
            || MonoBehaviorSingleton<WeatherManager>.Instance.ActiveWeather != null)
        {
            this.snowfall.enableEmission = false;
        }
        else
        {
            this.snowfall.enableEmission = true;
        }
    }

}
