/*
 * On Awake, keeps this object active only on a square screen when Enable is set, or only on a
 * non-square screen when Enable is clear. For example, 1024x1024 with Enable false deactivates it.
 */
using UnityEngine;

public class DisableOnSquareAspectRatio : MonoBehaviour
{
    public bool Enable = false;

    void Awake()
    {
        if(Screen.width == Screen.height)
        {
            if(Enable)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if(Enable)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }
}
