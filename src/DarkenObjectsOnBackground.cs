/*
 * Tints every GUI3DObject under this object, inactive ones included, according to the transition
 * state. In a listed foreground state their shared materials get back the colors recorded in
 * Awake; in any other state they get BackgroundColor. The state handler is registered only when
 * there are both objects and foreground states, and is removed on destroy.
 */
using UnityEngine;

public class DarkenObjectsOnBackground : MonoBehaviour
{
    public string[] ForegroundStates;

    public Color BackgroundColor = new Color(0.5f,0.5f,0.5f,1);

    GUI3DObject[] objects;
    Color[] colors;

    #region unity
    void Awake ()
    {
        objects = GetComponentsInChildren<GUI3DObject>(true);
		
        if(objects != null && objects.Length > 0 && ForegroundStates != null && ForegroundStates.Length > 0)
        {
            colors = new Color[objects.Length];

            for(int i = 0;i < objects.Length;i++)
            {
                GUI3DObject obj = objects[i];

                // Colors are recorded from each object's color in Awake and restored by index, so
                // the objects array must keep the same order.
                colors[i] = obj.color;
            }

            MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState += OnChangeState;
        }
	}

    void OnDestroy ()
    {
        // colors is non-null only when the handler was added, so it also marks whether removal is
        // needed; IsInitialized avoids reaching for a manager that is not initialized.
        if(colors != null && MonoBehaviorSingleton<GUI3DManager>.IsInitialized())
        {
            MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState -= OnChangeState;
        }
    }
	#endregion
    #region event
    void OnChangeState (string state)
    {
        foreach(string fState in ForegroundStates)
        {
            if(fState == state)
            {
                for(int i = 0;i < objects.Length;i++)
                {
                    GUI3DObject obj = objects[i];

                    if(obj.renderer != null && obj.renderer.sharedMaterial != null)
                    {
                        // sharedMaterial is changed, so every renderer using that material changes
                        // color too.
                        obj.renderer.sharedMaterial.color = colors[i];
                    }
                }

                return;
            }
        }

        for(int i = 0;i < objects.Length;i++)
        {
            GUI3DObject obj = objects[i];
            
            if(obj.renderer != null && obj.renderer.sharedMaterial != null)
            {
                obj.renderer.sharedMaterial.color = BackgroundColor;
            }
        }
    }
    #endregion
}
