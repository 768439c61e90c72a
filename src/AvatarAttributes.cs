using UnityEngine;

/// <summary>
/// The avatar's tuning, set on its prefab: speeds in units per second, accelerations in units per
/// second squared, times in seconds.
/// </summary>
public class AvatarAttributes : MonoBehaviour
{
	public float MinSpeed = 12f;
	public float MaxSpeed = 25f;
	public float MaxSpeedSprinting = 32f;
	public float MaxSpeedNitro = 40f;
	public float Acceleration = 8f;
	public float AccelerationSprinting = 14f;
	public float AccelerationNitro = 25f;
	public float BrakeDeceleration = 20f;
	public float SideSpeed = 10f;
	public float SideAcceleration = 40f;
	public float SlalomSideSpeed = 16f;
	public float Gravity = 40f;
	public float JumpSpeed = 14f;
	public float DoubleJumpSpeed = 12f;
	public float StompSpeed = 30f;
	public float CoyoteTime = 0.15f;
	public float FallDeathDepth = 10f;
	public float SideImpactInvulnerabilityTime = 0.5f;
	public float HitWallTime = 0.6f;
	public float HitWallBounceSpeed = 6f;
	public float DeathTime = 1.5f;
	public float SafetySpringTime = 0.5f;
	public float RespawnTime = 1f;
	public float EarlyStartDuration = 3f;
	public float EarlyStartSpeed = 60f;
	public bool CanStomp = true;
	public int MaxLives = 1;
}
