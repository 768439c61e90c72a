/*
 * At start, detaches every listed joint from its parent so each one moves in world space on its
 * own.
 */
using UnityEngine;

public class SafetySpring : MonoBehaviour
{
    public GameObject[] joints;
    public GameObject root;

    public SafetySpring()
    {
        return;
    }

    public void Start()
    {
        for (int i = 0; i < this.joints.Length; i++)
        {
            this.joints[i].transform.parent = null;
        }
    }

}
