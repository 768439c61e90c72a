/*
 * Skips the base pool setup completely when gore is disabled.
 */
using UnityEngine;

public class BloodSplatPool : CycledPool<BloodSplat>
{
    protected override void Initialize()
    {
        if (ConfigParams.Instance.UseGore())
            base.Initialize();
    }
}
