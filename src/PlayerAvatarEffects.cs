/*
 * Attaches the avatar's coin and magnet effects to its spine bone, points the turbo effect at the
 * avatar, and shakes the camera when the player lands after a big fall. Update records the highest
 * point reached while airborne and compares it with the height on the first grounded frame.
 */
using UnityEngine;

public class PlayerAvatarEffects : MonoBehaviour
{
    public const float LONG_JUMP_THRESHOLD = 15f;
    public CoinPickupEffect coinFX;
    public MagnetParticleEffect magnetFX;
    public AvatarSnowParticles snowParticles;
    public TurboEffect turbo;
    public Avatar avatar;
    private bool prevOnFloor;
    private float maxDistance;

    public PlayerAvatarEffects()
    {
        return;
    }

    public void Initialize()
    {
        this.turbo.target = this.avatar.trans;
        this.turbo.avatar = this.avatar;
        // If this bone path is not found, the coin and magnet effects stay where they are and the
        // snow particles are not initialized.
        Transform spine = this.avatar.avatarSkeletonRootTransform.Find("Character1_Hips/Character1_Spine");
        if (spine != null)
        {
            if (this.coinFX != null)
            {
                this.coinFX.transform.parent = spine;
                this.coinFX.transform.localRotation = Quaternion.identity;
                this.coinFX.transform.localScale = Vector3.one;
            }
            if (this.magnetFX != null)
            {
                this.magnetFX.transform.parent = spine;
                this.magnetFX.transform.localPosition = Vector3.zero;
            }
            if (this.snowParticles)
            {
                this.snowParticles.Initialize();
            }
        }
    }

    public void OnDestroy()
    {
        if (this.snowParticles)
        {
            Object.Destroy(this.snowParticles.gameObject);
        }
        return;
    }

    public void Update()
    {
        bool onFloor = this.avatar.physics.IsOnFloor();
        if (!onFloor)
        {
            // Peak height reached during the current time in the air.
            this.maxDistance = UnityEngine.Mathf.Max(a:  this.maxDistance, b:  this.avatar.trans.position.y);
        }
        else if (!this.prevOnFloor)
        {
            // Reached only on the first grounded frame after being airborne.
            float fallHeight = this.maxDistance - this.avatar.trans.position.y;
            if (this.avatar.IsPlayer && fallHeight > LONG_JUMP_THRESHOLD)
            {
                // Because fallHeight already exceeds the threshold here, the clamped ratio is 1
                // and the shake strength is 0.5; for example, a fall of 20 gives 0.5 * Clamp01(20
                // / 15) = 0.5.
                MonoBehaviorSingleton<CameraFollowPlayer>.Instance.GetComponent<CameraShakeEffects>().MediumCameraShake(0.5f * Mathf.Clamp01(fallHeight / LONG_JUMP_THRESHOLD));
            }
            this.maxDistance = this.avatar.trans.position.y;
        }
        else
        {
            // While grounded, the peak follows the current height.
            this.maxDistance = this.avatar.trans.position.y;
        }

        this.prevOnFloor = onFloor;
    }

}
