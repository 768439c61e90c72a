/*
 * Turns this object's particle emission on only while the nearest Avatar up the hierarchy is in
 * the sprinting state.
 */
using UnityEngine;

public class SprintParticles : MonoBehaviour
{
    public Avatar avatar;

    public SprintParticles()
    {
        return;
    }

    public void Start()
    {
        this.avatar = this.GetRootAvatar();
    }

    private Avatar GetRootAvatar()
    {
        // Walks from this object up through its parents and returns the first Avatar found,
        // including one on this object itself, or null if there is none.
        Transform current = this.transform;
        do
        {
            Avatar found = current.GetComponent<Avatar>();
            if (found)
            {
                return found;
            }
            current = current.parent;
        }
        while (current != null);

        return null;
    }

    public void Update()
    {
        if (this.avatar && this.avatar.avatarStateMachine.GetCurrentState() == ActionCode.SPRINTING)
        {
            this.particleSystem.enableEmission = true;
        }
        else
        {
            this.particleSystem.enableEmission = false;
        }
    }

}
