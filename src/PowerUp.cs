using UnityEngine;

/// <summary>
/// An item the player picks up by running through it: coins and treasure, bucks, mystery boxes,
/// a life, a shield, a portal (PowerUpVehicle: a vehicle). The pickup counts in the run's flags and
/// the item is gone until its chunk hands it back to the pool. Its model spins.
/// </summary>
public class PowerUp : Item
{
	public float rotationSpeed = 90f;

	public void OnTriggerEnter(Collider other)
	{
		Avatar avatar = other.GetComponent<Avatar>();
		if (avatar != null && avatar.IsPlayer && avatar.Alive)
		{
			OnHitByAvatar(avatar, other);
		}
	}

	public virtual void Update()
	{
		if (rotateTransform != null)
		{
			rotateTransform.Rotate(0f, rotationSpeed * Time.deltaTime, 0f);
		}
	}

	protected virtual void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		switch (itemType)
		{
		case ItemType.Coin:
		case ItemType.Treasure:
			avatar.flags.collectedCoins++;
			GameEventDispatcher.Dispatch(this, new MissionSkulliesEvent("skulliescollected", 1, avatar.physics.IsOnFloor() ? PickupLocationType.Floor : PickupLocationType.Air));
			PlayFx(itemType == ItemType.Coin ? SndIdInGame.SND_PICKUP_SKULLY : SndIdInGame.SND_PICKUP_TREASURE);
			break;
		case ItemType.Buck:
			avatar.flags.collectedBucks++;
			PlayFx(SndIdInGame.SND_PICKUP_BUCK);
			break;
		case ItemType.MysteryBox:
			avatar.flags.collectedMysteryBoxes++;
			PlayFx(SndIdInGame.SND_PICKUP_MYSTERY_BOX);
			break;
		case ItemType.Life:
			avatar.inventory.AddLife();
			PlayFx(SndIdInGame.SND_PICKUP_LIFE);
			break;
		case ItemType.Shield:
			// The shield is ready again for the next hit.
			avatar.flags.usedShieldsSinceLastDead = 0;
			PlayFx(SndIdInGame.SND_PICKUP_SHIELD);
			break;
		case ItemType.Portal:
			// A portal on the main track leads in; the one at the end of the portal's track leads out.
			if (MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal)
			{
				avatar.flags.portalExitHit = true;
			}
			else
			{
				avatar.flags.portalEnterHit = true;
			}
			break;
		default:
			return;
		}
		GameEventDispatcher.Dispatch(this, new ItemCollectedEvent(this, tag));
		gameObject.SetActive(false);
	}

	private static void PlayFx(SndIdInGame sound)
	{
		MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(sound);
	}
}
