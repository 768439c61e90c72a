/*
 * Looks up a TrackMaterial by type from the factory object's children. The lookup map is built on
 * the first call and reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackMaterialFactory : MonoBehaviorSingleton<TrackMaterialFactory>
{
    /// <summary>
    /// Static, so it is built once and shared. Children added to the factory after the first lookup
    /// are never indexed.
    /// </summary>
    private static Dictionary<TrackMaterialType, TrackMaterial> instances;

    public TrackMaterial GetMaterial(TrackMaterialType materialType)
    {
        if (instances == null) {
            if (MonoBehaviorSingleton<TrackMaterialFactory>.Instance != null) {
                instances = new Dictionary<TrackMaterialType, TrackMaterial>();
                for (int i = 0; i < base.transform.childCount; i++) {
                    GameObject gameObject = base.transform.GetChild(i).gameObject;
                    TrackMaterial component = gameObject.GetComponent<TrackMaterial>();
                    if (component != null) {
                        // When two children share a type, the first child in order is kept and
                        // each later one is logged as an error. Children without a TrackMaterial
                        // are also logged and skipped.
                        if (!instances.ContainsKey(component.type)) {
                            instances[component.type] = component;
                        } else {
                            Debug.LogError("Duplicated track material type '" + component.type + "' in child '" + gameObject.name + "'");
                        }
                    } else {
                        Debug.LogError("The child '" + gameObject.name + "' doesn't contain an 'TrackMaterial' component");
                    }
                }
            } else {
                Debug.LogError("No TrackMaterialFactory found!!");
            }
        }

        // Returns null when no factory instance existed at build time or the type has no child.
        if (instances != null && instances.ContainsKey(materialType)) {
            return instances[materialType];
        }

        return null;
    }
}
