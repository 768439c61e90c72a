/*
 * Spawns a gore effect when the player avatar leaves a jumping or in-air state while falling fast.
 * Start makes inactive copies of each child of goreContainerPrefab, and Update compares the
 * avatar's state from frame to frame. When gore is enabled in ConfigParams, Explode kills the
 * avatar, flings the copies outward and places pooled blood splats around the ground below.
 */
using UnityEngine;
using System;

public class BloodExplosion : MonoBehaviour {
	public GameObject goreContainerPrefab;

	public float goreImpulse = 5;
	public float minSize = 0.25f;
	public float maxSize = 1.25f;
	public float maxDirectionalSize = 1;
	public float directionalBias = 0.25f;

	private Rigidbody[] goreParts;
	private bool jumping = false;
	private PlayerAvatar player;

	public void Start() 
	{
		//Grab the Gore pieces.

		goreParts = new Rigidbody[goreContainerPrefab.transform.childCount];

		int index = 0;
		foreach(Transform child in goreContainerPrefab.transform)
		{
			goreParts[index] = ((GameObject)Instantiate(child.gameObject)).GetComponent<Rigidbody>();
			goreParts[index].gameObject.SetActive(false);
			index++;
		}
	}

	public void Update()
	{
		if(player == null)
			player = CharHelper.GetAvatar();

		if(player == null)
			return;

		ActionCode actionCode = player.avatarStateMachine.GetCurrentState();

		bool midJump = (actionCode.Equals(ActionCode.JUMPING) 
			|| actionCode.Equals(ActionCode.DOUBLE_JUMPING) 
			|| actionCode.Equals(ActionCode.ON_AIR));

		// Fires on the frame the avatar leaves an airborne state while its vertical speed is below
		// -10: coming out of JUMPING at -12 explodes, at -8 it does not.
		if(jumping && !midJump && player.physics.velocity.y < -10)
			Explode();

		// Stored after the check so the transition is seen only on the frame it happens.
		jumping = midJump;
	}

	void Explode()
	{
		if(ConfigParams.Instance.UseGore())
		{
			//Hide the character and visual representations of it.
			
			int splatAmount = 10;
			
			player.physics.Reset();
			player.Kill(3);
			player.physics.velocity = Vector3.zero;
			
			Vector3 origin = transform.position;
			
			for(int i = 0; i < goreParts.Length; i++)
			{
				goreParts[i].gameObject.SetActive(true);
				// Each piece gets a random direction with a speed between 0.1 and goreImpulse, and
				// starts one unit from the origin along that direction.
				goreParts[i].velocity = UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(0.1f, goreImpulse);
				goreParts[i].angularVelocity = UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(0.1f, goreImpulse);
				goreParts[i].transform.position = origin + goreParts[i].velocity.normalized;
			}
			
			RaycastHit hit;
			// Splats and the particle burst need ground within 500 units below; if the ray misses,
			// only the gore pieces fly.
			if (Physics.Raycast(origin, Vector3.down, out hit, 500, 10240))
			{
				Vector3 hitPoint = hit.point + hit.normal * 0.05f;
				
				MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlayBloodExplosion(hitPoint + Vector3.up * 0.1f);
				for (int i = 0; i < splatAmount; i++)
				{
					float furthestDistance = UnityEngine.Random.Range(0, maxDirectionalSize);
					float splatRadius = UnityEngine.Random.Range(minSize, maxSize);
					// With directionalBias 0.25 the forward weight ranges from -0.5 to 1.5 and the
					// side weight is scaled by 0.75, so splats lean forward.
					Vector3 direction = (transform.forward * (UnityEngine.Random.Range(-1f, 1f) + directionalBias * 2) + transform.right * UnityEngine.Random.Range(-1f, 1f) * Mathf.Clamp01(1 - directionalBias)).normalized;
					
					Vector3 oldHitPoint = hitPoint + direction * (splatRadius + furthestDistance) * 2;
					Vector3 lookPoint = hitPoint + direction;
					// A second ray from the origin toward a point past the splat finds the surface
					// the splat should face; without a hit it faces one unit along direction.
					Ray ray2 = new Ray(origin, oldHitPoint - origin);					
					
					RaycastHit splatHit;
					if (Physics.Raycast(ray2, out splatHit, 500, 10240))
					{
						lookPoint = splatHit.point + splatHit.normal * 0.05f;
					}

					BloodSplat splat = MonoBehaviorSingleton<CycledPool<BloodSplat>>.Instance.GetNext();
					splat.directional = true;
					splat.transform.position = hitPoint;
					splat.transform.LookAt(lookPoint, hit.normal);
					// Width and height are splatRadius, and the length is stretched by
					// furthestDistance along the facing direction.
					splat.directionalScale = new Vector3(splatRadius,splatRadius, splatRadius + furthestDistance);
					splat.Start();
				}
			}
		}
	}
};
