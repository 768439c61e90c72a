/*
 * Moves a sun or moon billboard around the camera and blends its height and colours across
 * difficulty stages as the player covers distance. Each ParametersByDifficulty entry describes one
 * stage, and LoadDifficultyParameters copies each stage's starting distance from
 * DifficultyParameters and selects the entry for the current difficulty. Update computes progress
 * between the current and next stage, eases the vertical angle, switches to the moon texture once
 * that angle falls below zero, and feeds the blended tint into the lens flare and the
 * LightingManager's default colours. Initialize caches the avatar and camera that Update depends
 * on.
 */
using UnityEngine;

public class SunCycleManager : MonoBehaviorSingleton<SunCycleManager>
{
    [System.Serializable]
    public class ParametersByDifficulty
    {
        public DifficultyType difficulty;
        public Color tintColor;
        public Color sunColor;
        public float verticalAngle;
        [HideInInspector]
        public float startingDistance;
    
    }
    public AnimationCurve interpolationCurve;
    public Light sunLight;
    public SunCycleManager.ParametersByDifficulty[] parameters;
    public Transform sun;
    public Material sunMaterial;
    public Texture sunTexture;
    public Texture moonTexture;
    public float verticalAngleAlphaFade;
    public float distanceToCenter;
    public float horizontalAngle;
    public float horizontalVelocity;
    private bool day;
    private Color lastSunColor;
    private Avatar avatar;
    private Camera mainCamera;
    private LensFlare flare;
    private SunCycleManager.ParametersByDifficulty actualParameters;
    private SunCycleManager.ParametersByDifficulty nextParameters;
    private int parameterIndex;
    private float distanceOffset;

    public SunCycleManager()
    {
        this.verticalAngleAlphaFade = 5f;
        this.distanceToCenter = 400f;
        this.horizontalAngle = 45f;
        this.horizontalVelocity = 2.5f;
        this.day = true;
        // Update clamps the sun alpha to 0..1, so the first SetSunColor call never matches this
        // value and always writes.
        this.lastSunColor = new Color(-1f, -1f, -1f, -1f);
    }

    protected override void Initialize()
    {
        this.avatar = CharHelper.GetAvatar();
        this.mainCamera = MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera;
        // The real light stays off unless high-quality shading is available.
        this.sunLight.gameObject.SetActive(false);
        if (this.sun)
        {
            this.flare = this.sun.gameObject.GetComponent<LensFlare>();
        }

        if (QualityManager.GetQuality() == Quality.LOW)
        {
            // LOW quality moves the sun closer, 290 instead of the default 400, and turns the
            // flare off, which also skips every colour update in Update.
            this.distanceToCenter = 290f;
            if (this.flare)
            {
                this.flare.enabled = false;
            }
        }

        if (QualityManager.HasHighQualityShading())
        {
            this.sunLight.gameObject.SetActive(true);
        }

        this.sunLight.shadows = QualityManager.HasShadows() ? LightShadows.Hard : LightShadows.None;
        if (this.day == true)
        {
            this.sunMaterial.SetTexture(name:  "_MainTex", value:  this.sunTexture);
        }
        else
        {
            this.sunMaterial.SetTexture(name:  "_MainTex", value:  this.moonTexture);
        }

        this.LoadDifficultyParameters();
    }

    public void Reset()
    {
        // Restores the sun texture and picks the stage again for the current difficulty.
        this.day = true;
        if (this.day == true)
        {
            this.sunMaterial.SetTexture(name:  "_MainTex", value:  this.sunTexture);
        }
        else
        {
            this.sunMaterial.SetTexture(name:  "_MainTex", value:  this.moonTexture);
        }

        this.LoadDifficultyParameters();
    }

    private void LoadDifficultyParameters()
    {
        DifficultyType currentDifficulty = MonoBehaviorSingleton<DifficultyParameters>.Instance.CurrentDifficulty;
        // If no entry matches the current difficulty, parameterIndex keeps its previous value.
        for (int i = 0; i < this.parameters.Length; i++)
        {
            this.parameters[i].startingDistance = MonoBehaviorSingleton<DifficultyParameters>.Instance.parametersByDifficulty.GetParameters(this.parameters[i].difficulty).startingDistance;
            if (this.parameters[i].difficulty == currentDifficulty)
            {
                this.parameterIndex = i;
            }
        }

        this.UpdateParameters();
        // The offset starts the distance at the current stage's starting point, so a harder
        // difficulty begins partway through the cycle.
        this.distanceOffset = this.actualParameters.startingDistance;
    }

    protected void UpdateParameters()
    {
        // When parameterIndex is on or past the last entry, both current and next become the last
        // entry.
        if((this.parameterIndex + 1) < this.parameters.Length)
        {
                this.actualParameters = this.parameters[this.parameterIndex];
            this.nextParameters = this.parameters[this.parameterIndex + 1];
            return;
        }
        
        this.actualParameters = this.parameters[this.parameters.Length - 1];
        this.nextParameters = this.parameters[this.parameters.Length - 1];
    }

    private void Update()
    {
        this.sun.position = this.mainCamera.transform.position;
        float distance = this.avatar.physics.lastChunkBelowHitInfo.pathDistanceAbsolute + this.distanceOffset;
        if (distance > this.nextParameters.startingDistance)
        {
            // A Nightmare next stage stops the index from advancing and becomes the current stage
            // directly.
            if (this.nextParameters.difficulty != DifficultyType.Nightmare)
            {
                this.parameterIndex = this.parameterIndex + 1;
                this.UpdateParameters();
            }
            else
            {
                this.actualParameters = this.nextParameters;
            }
        }

        // Example: current stage at 1000, next at 3000 and distance 1500 give progress 0.25, which
        // SmoothStep eases before the vertical angles are blended.
        float progress = Mathf.Clamp01((distance - this.actualParameters.startingDistance) / (this.nextParameters.startingDistance - this.actualParameters.startingDistance));
        float verticalAngle = this.actualParameters.verticalAngle + Mathf.SmoothStep(0f, 1f, progress) * (this.nextParameters.verticalAngle - this.actualParameters.verticalAngle);
        // Night only switches on here: once the angle is negative, the moon texture stays until
        // Reset.
        if (verticalAngle < 0f && this.day)
        {
            this.day = false;
            if (this.day)
            {
                this.sunMaterial.SetTexture(name:  "_MainTex", value:  this.sunTexture);
            }
            else
            {
                this.sunMaterial.SetTexture(name:  "_MainTex", value:  this.moonTexture);
            }
        }

        if (this.flare)
        {
            // The sun fades near the horizon; with the default 5-degree fade, an angle of 2 gives
            // alpha 0.4.
            float alpha = Mathf.Clamp01(Mathf.Abs(verticalAngle) / this.verticalAngleAlphaFade);
            float colorFactor = this.interpolationCurve.Evaluate(progress);
            Color tintColor = this.actualParameters.tintColor + colorFactor * (this.nextParameters.tintColor - this.actualParameters.tintColor);
            Color sunColor = this.actualParameters.sunColor + colorFactor * (this.nextParameters.sunColor - this.actualParameters.sunColor);
            sunColor.a = alpha;
            this.flare.color = tintColor;
            // Default and terrain colours use the tint halfway to white, and the skybox gets half
            // the tint.
            MonoBehaviorSingleton<LightingManager>.Instance.DefaultColor = (tintColor + Color.white) * 0.5f;
            MonoBehaviorSingleton<LightingManager>.Instance.DefaultSkyboxColor = tintColor * 0.5f;
            MonoBehaviorSingleton<LightingManager>.Instance.DefaultTerrainColor = (tintColor + Color.white) * 0.5f;
            // Default colours are applied only during plain gameplay; otherwise the flare turns
            // black and the sun drops to 10% alpha.
            if (MonoBehaviorSingleton<WeatherManager>.Instance.ActiveWeather == null
                && !MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal
                && !MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive
                && !MonoBehaviorSingleton<IntroductionManager>.Instance.IsIntroductionActive())
            {
                if (!MonoBehaviorSingleton<LightingManager>.Instance.IsTransitionActive())
                {
                    MonoBehaviorSingleton<LightingManager>.Instance.ResetToDefaultColors();
                }
            }
            else
            {
                this.flare.color = Color.black;
                tintColor.a *= 0.1f;
                sunColor.a *= 0.1f;
            }

            this.SetSunColor(sunColor);
        }

        // The sun drifts horizontally at 2.5 degrees per second by default, whatever the distance
        // covered.
        this.horizontalAngle = this.horizontalAngle + (this.horizontalVelocity * UnityEngine.Time.deltaTime);
        float verticalRad = 0.017453292f * Mathf.Abs(verticalAngle);
        float horizontalRad = 0.017453292f * this.horizontalAngle;
        // Using the absolute vertical angle keeps the body above the horizon when the stage angle
        // is negative, so the moon rises in its place.
        Vector3 direction = new Vector3(Mathf.Cos(horizontalRad), Mathf.Sin(verticalRad), Mathf.Sin(horizontalRad));
        // Position was reset to the camera at the start of Update, so this places the sun
        // distanceToCenter units from the camera.
        this.sun.position += direction * this.distanceToCenter;
        this.sun.LookAt(this.mainCamera.transform, Vector3.up);
    }

    private void SetSunColor(Color color)
    {
        // Skips the material write when the colour has not changed.
        if (color != this.lastSunColor)
        {
            this.lastSunColor = color;
            this.sunMaterial.SetColor("_TintColor", color);
        }
    }

}
