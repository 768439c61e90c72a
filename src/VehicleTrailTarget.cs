using UnityEngine;

/// <summary>
/// Marks where a vehicle's trail is drawn from; a power-up's display model drops it.
/// </summary>
public class VehicleTrailTarget : MonoBehaviour
{
}
