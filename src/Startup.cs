/*
 * At launch, fixes the frame rate at 60, keeps the screen awake, preallocates heap, loads config
 * settings and keeps this object across scene loads.
 */
using UnityEngine;

public class Startup : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //Prealocate heap space
        MemoryUtils.Preallocate(7);

        ConfigParams.Instance.LoadSettings();

        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    private void Start()
    {
        RefreshVolumeState(); 
    }

    private void RefreshVolumeState()
    {
    }
}
