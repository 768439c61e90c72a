/*
 * Fades the camera background and the scene fog together toward a target colour, counting
 * colorEffectTime down to zero in Update. StartColorEffect takes the current background as the
 * start colour, so a new fade begins from wherever the last one stopped. Reset cancels a fade and
 * restores the colours saved in Initialize.
 */
using UnityEngine;

public class CameraWeatherEffects : MonoBehaviorSingleton<CameraWeatherEffects>
{
    public BlizzardParticles blizzard;
    public SnowfallBehaviour snowfall;

    private Camera cam;

    private Color defaultBackgroundColor;
    private Color defaultFogColor;

    private Color colorEffectStartColor;
    private Color colorEffectTargetColor;
    private float colorEffectDuration;
    private float colorEffectTime;

    protected override void Initialize()
    {
        this.cam = this.camera;
        this.defaultBackgroundColor = this.cam.backgroundColor;
        this.defaultFogColor = RenderSettings.fogColor;
    }

    public void Reset()
    {
        this.colorEffectTime = 0;
        this.cam.backgroundColor = this.defaultBackgroundColor;
        RenderSettings.fogColor = this.defaultFogColor;
    }

    public void StartColorEffect(Color targetColor, float time)
    {
        this.colorEffectStartColor = this.cam.backgroundColor;
        this.colorEffectTargetColor = targetColor;
        this.colorEffectDuration = time;
        this.colorEffectTime = time;

        // A zero or negative time applies the colour at once, and Update then does nothing because
        // the counter is not positive.
        if (time <= 0.0f)
        {
            this.cam.backgroundColor = RenderSettings.fogColor = targetColor;
        }
    }

    /// <summary>
    /// Both the background and the fog end at the saved background colour, not the saved fog
    /// colour.
    /// </summary>
    public void StopColorEffect(float time)
    {
        StartColorEffect(this.defaultBackgroundColor, time);
    }

    public void Update()
    {
        if (this.colorEffectTime > 0.0f)
        {
            this.colorEffectTime -= Time.deltaTime;

            if (this.colorEffectTime <= 0.0f)
            {
                this.cam.backgroundColor = this.colorEffectTargetColor;
                RenderSettings.fogColor = this.colorEffectTargetColor;
            }
            else
            {
                // The fraction is elapsed time over duration: with 2 seconds set and 0.5 elapsed,
                // the colour is a quarter of the way there.
                Color currentColor = Color.Lerp(this.colorEffectStartColor, this.colorEffectTargetColor, (this.colorEffectDuration - this.colorEffectTime) / this.colorEffectDuration);
                this.cam.backgroundColor = RenderSettings.fogColor = currentColor;
            }
        }
    }
}
