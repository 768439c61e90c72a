/*
 * Picks fog near and far distances by quality level, writes them into a fixed set of fog
 * materials, and sets the follow camera's clipping to match. Initialize builds two lookup
 * dictionaries from the index-paired original and fog material arrays, and GetFogMaterial and
 * GetOriginalMaterial use them to swap a material for its counterpart. SetFogFar is where fog
 * values and clip settings are written, and ResetFogSettings reapplies the distances chosen in
 * Initialize after other code has changed them.
 */
using System.Collections.Generic;
using UnityEngine;

public class FogShaderManager : MonoBehaviorSingleton<FogShaderManager>
{
    /// <summary>
    /// Paired by index with fogMaterialArray, and must be at least as long, because Initialize
    /// reads it with the fog array's indices.
    /// </summary>
    public Material[] originalMaterialArray;
    public Material[] fogMaterialArray;
    public float lowQualityFar;
    public float lowQualityNear;
    public float highQualityFar;
    public float highQualityNear;
    [HideInInspector]
    public float fogFar;
    [HideInInspector]
    public float fogNear;
    private Dictionary<Material, Material> fogMaterialToOriginalMaterial;
    private Dictionary<Material, Material> originalMaterialToFogMaterial;
    private static float MAX_FAR_CLIP = 1000f;
    private static float FAR_CLIP_OFFSET = 25f;

    public FogShaderManager()
    {
        this.highQualityFar = 500f;
        this.lowQualityFar = 300f;
        this.highQualityNear = 300f;
        this.lowQualityNear = 100f;
        this.fogFar = 300f;
        this.fogNear = 100f;
        this.fogMaterialToOriginalMaterial = new Dictionary<Material, Material>();
        this.originalMaterialToFogMaterial = new Dictionary<Material, Material>();
    }

    protected override void Initialize()
    {
        // Fog-capable or STANDARD-and-above devices get the high distances (default far 500, near
        // 300); all others get far 300, near 100.
        if (QualityManager.HasFog() || QualityManager.IsAtLeastQuality(Quality.STANDARD))
        {
            this.fogFar = this.highQualityFar;
            this.fogNear = this.highQualityNear;
        }
        else
        {
            this.fogFar = this.lowQualityFar;
            this.fogNear = this.lowQualityNear;
        }

        // If a material appears twice in either array, the indexer overwrites it, so only its last
        // pairing is kept.
        for (int i = 0; i < this.fogMaterialArray.Length; i++)
        {
            this.fogMaterialToOriginalMaterial[this.fogMaterialArray[i]] = this.originalMaterialArray[i];
            this.originalMaterialToFogMaterial[this.originalMaterialArray[i]] = this.fogMaterialArray[i];
        }

        MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera.farClipPlane = FogShaderManager.MAX_FAR_CLIP;
        this.SetFogFar(far:  this.fogFar, near:  this.fogNear);
    }

    protected override void Destroy()
    {
    }

    public void ResetFogSettings()
    {
        this.SetFogFar(far:  this.fogFar, near:  this.fogNear);
    }

    public void SetFogFar(float far, float near)
    {
        if (QualityManager.HasFog())
        {
            for (int i = 0; i < this.fogMaterialArray.Length; i++)
            {
                this.fogMaterialArray[i].SetFloat("_FogFar", far);
                this.fogMaterialArray[i].SetFloat("_FogNear", near);
            }

            MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera.farClipPlane = FogShaderManager.MAX_FAR_CLIP;
            // Every layer culls 25 units beyond the fog far distance, so with far 500 objects
            // disappear at 525, once fully fogged, while the far plane stays at 1000.
            float[] cullDistances = new float[32];
            for (int layer = 0; layer < 32; layer++)
            {
                cullDistances[layer] = far + FogShaderManager.FAR_CLIP_OFFSET;
            }

            // A cull distance of 0 makes the layer fall back to the far clip plane, so the FarClip
            // layer stays visible out to 1000.
            cullDistances[UnityEngine.LayerMask.NameToLayer(layerName:  "FarClip")] = 0f;
            MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera.layerCullDistances = cullDistances;
            return;
        }

        // Without fog, the plain far clip plane culls everything at the fog far distance.
        MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera.farClipPlane = far;
    }

    public Material GetFogMaterial(Material originalMaterial)
    {
        if (originalMaterial == null)
        {
            return null;
        }

        // LOW quality keeps the original material even when a fog counterpart exists.
        if (QualityManager.GetQuality() == Quality.LOW)
        {
            return originalMaterial;
        }

        if(this.originalMaterialToFogMaterial.ContainsKey(key:  originalMaterial) == false)
        {
                return originalMaterial;
        }

        return this.originalMaterialToFogMaterial[originalMaterial];
    }

    public Material GetOriginalMaterial(Material fogMaterial)
    {
        if (fogMaterial == null)
        {
            return null;
        }

        // A material with no recorded pairing is returned unchanged, so callers can pass any
        // material.
        if(this.fogMaterialToOriginalMaterial.ContainsKey(key:  fogMaterial) == false)
        {
                return fogMaterial;
        }

        return this.fogMaterialToOriginalMaterial[fogMaterial];
    }

}
