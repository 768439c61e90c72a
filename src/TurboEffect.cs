/*
 * Shows a scrolling turbo mesh in front of the target while the avatar has nitro fuel and is in
 * one of the listed states, fading it in and out. PlayerAvatarEffects sets target and avatar;
 * while target is unset, the mesh is neither moved nor faded.
 */
using UnityEngine;

public class TurboEffect : MonoBehaviour
{
    public ActionCode[] states;
    public Renderer meshRenderer;
    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public Avatar avatar;
    private float transparency;
    private float tVel;
    private bool effectEnabled;
    private Transform trans;
    public float offsetVelocity;

    public TurboEffect()
    {
        this.offsetVelocity = 0.01f;
        return;
    }

    public void Start()
    {
        this.trans = this.transform;
    }

    public void Update()
    {
        ActionCode currentState = this.avatar.avatarStateMachine.GetCurrentState();
        if (this.avatar.flags.nitroFuel > 0f && System.Array.IndexOf<ActionCode>(this.states, currentState) >= 0)
        {
            this.effectEnabled = true;
        }
        else
        {
            this.effectEnabled = false;
        }

        if (this.target)
        {
            this.trans.position = this.target.position + this.target.forward * 1.5f;
            this.trans.forward = this.target.forward;
            // Fades over roughly a quarter second, and the renderer is switched off once
            // transparency drops below 0.001.
            this.transparency = Mathf.SmoothDamp(this.transparency, this.effectEnabled ? 1f : 0f, ref this.tVel, 0.25f);
            if (this.transparency < 0.001f)
            {
                this.meshRenderer.enabled = false;
            }
            else
            {
                this.meshRenderer.enabled = true;
            }

            // The texture offset wraps within 0..1, so at the default 0.01 it scrolls through once
            // every 100 seconds.
            float offset = Mathf.Repeat(this.offsetVelocity * Time.time, 1f);
            this.meshRenderer.material.SetColor("_TintColor", new Color(0.6f, 0.4f, 0.2f, this.transparency));
            this.meshRenderer.material.SetTextureOffset("_MainTex", new Vector2(-offset, offset));
        }
    }

}
