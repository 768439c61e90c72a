/*
 * Shakes one shakeable item's model at a time, wobbling its rotation with a decaying oscillation
 * for shakeLength seconds and spawning a snow burst when the shake starts. A shake started by the
 * player cannot be replaced by a non-player request until it ends. Starting a shake on a new item
 * first restores the previous item's rotation.
 */
using UnityEngine;

public class TreeShaker : MonoBehaviorSingleton<TreeShaker>
{
    public float shakeLength;
    private ItemShakeable currentItem;
    private Transform currentItemTransform;
    private Vector3 originalRotation;
    private Vector3 rotation;
    private Vector3 rotVel;
    private float timeCounter;
    private float verticalScale;
    private bool usedByPlayer;

    public TreeShaker()
    {
        this.shakeLength = 1f;
        return;
    }

    public void TryShakeItem(Item item, bool isPlayer)
    {
        if (!isPlayer && this.usedByPlayer)
        {
            return;
        }

        if (!(item is ItemShakeable) || this.currentItem == item)
        {
            return;
        }

        if (this.currentItem != null)
        {
            this.currentItemTransform.localEulerAngles = this.originalRotation;
        }

        this.currentItem = item as ItemShakeable;
        this.currentItemTransform = this.currentItem.model.transform;
        this.originalRotation = this.currentItemTransform.localEulerAngles;
        this.verticalScale = this.currentItem.transform.localScale.y;
        // The snow burst is offset along the model's forward axis by 0.7 of its rendered height,
        // divided by the combined model and item scale.
        MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlayTreeShakeSnow(this.currentItemTransform, Vector3.forward * this.currentItem.model.renderer.bounds.size.y * 0.7f / (this.currentItemTransform.localScale.z * this.currentItem.transform.localScale.y));
        this.timeCounter = 0f;
        this.usedByPlayer = isPlayer;
    }

    public void Update()
    {
        this.timeCounter = UnityEngine.Time.deltaTime + this.timeCounter;
        if (!this.currentItem)
        {
            return;
        }

        // remaining falls from 1 to 0 over shakeLength, and a frequency of 20π gives ten
        // oscillations over the whole shake.
        float remaining = 1f - Mathf.Clamp01(this.timeCounter / this.shakeLength);
        float frequency = 62.831856f;
        // Shorter items shake harder: a vertical scale of 1.5 or less gives a starting amplitude
        // of 5, and 2.5 or more gives 3.
        float amplitude = remaining * (3f + 2f * (1f - Mathf.Clamp01(this.verticalScale - 1.5f)));
        this.rotation = Vector3.SmoothDamp(this.rotation, new Vector3(Mathf.Sin(remaining * frequency), Mathf.Cos(remaining * frequency), 0f) * amplitude, ref this.rotVel, 0.01f);
        this.currentItemTransform.localRotation = Quaternion.Euler(this.rotation + this.originalRotation);
        if(this.timeCounter <= this.shakeLength)
        {
                return;
        }
        
        // The last rotation written stays in place, and the slot opens for any caller.
        this.currentItem = null;
        this.usedByPlayer = false;
    }

}
