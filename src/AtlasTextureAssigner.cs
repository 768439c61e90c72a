/*
 * On enable, looks up a named GUI3D atlas, loads its texture if it is not loaded yet, and puts
 * that texture on the chosen renderer's material.
 */
using UnityEngine;

public class AtlasTextureAssigner : MonoBehaviour
{
    public Renderer rendererToAssign;
    public string atlasName;
    /// <summary>
    /// Set only after a successful assignment, so later enables skip the lookup while failed
    /// attempts retry on the next enable.
    /// </summary>
    private bool assigned;

    public AtlasTextureAssigner()
    {
        return;
    }

    public void OnEnable()
    {
        if (this.assigned || !this.rendererToAssign)
        {
            return;
        }

        GUI3DAtlas atlas = GUI3DGlobalParameters.Instance.GetAtlas(this.atlasName);
        if (atlas == null)
        {
            return;
        }

        if (atlas.Texture == null)
        {
            atlas.LoadTexture();
        }

        if (atlas.Texture == null)
        {
            return;
        }

        this.rendererToAssign.material.mainTexture = atlas.Texture;
        this.assigned = true;
    }

}
