using UnityEngine;

/// <summary>
/// The avatar's ragdoll: the rigidbodies of its skeleton stay kinematic while it rides and go
/// limp on a death, thrown with the avatar's speed.
/// </summary>
public class AvatarRagdoll : MonoBehaviour
{
	private Avatar avatar;
	private Rigidbody[] bodies = new Rigidbody[0];
	private bool ragdollEnabled;

	public bool RagdollEnabled
	{
		get { return ragdollEnabled; }
	}

	public void Initialize(Avatar avatar)
	{
		this.avatar = avatar;
		Transform root = avatar.avatarSkeletonRootTransform != null ? avatar.avatarSkeletonRootTransform : transform;
		bodies = root.GetComponentsInChildren<Rigidbody>(true);
		DisableRagdoll();
	}

	public void EnableRagdoll(Vector3 velocity)
	{
		ragdollEnabled = true;
		for (int i = 0; i < bodies.Length; i++)
		{
			bodies[i].isKinematic = false;
			bodies[i].velocity = velocity;
		}
	}

	public void DisableRagdoll()
	{
		ragdollEnabled = false;
		for (int i = 0; i < bodies.Length; i++)
		{
			bodies[i].isKinematic = true;
			bodies[i].velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// The skeleton's bone of that name, searched below the skeleton root; null when missing.
	/// </summary>
	public Transform FindRagdollBone(string boneName)
	{
		Transform root = avatar != null && avatar.avatarSkeletonRootTransform != null ? avatar.avatarSkeletonRootTransform : transform;
		return FindRecursive(root, boneName);
	}

	/// <summary>
	/// What the death camera follows: the first bone of the ragdoll, or the avatar.
	/// </summary>
	public Transform GetRootBone()
	{
		return bodies.Length > 0 ? bodies[0].transform : transform;
	}

	private static Transform FindRecursive(Transform parent, string boneName)
	{
		if (parent.name == boneName)
		{
			return parent;
		}
		foreach (Transform child in parent)
		{
			Transform found = FindRecursive(child, boneName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
