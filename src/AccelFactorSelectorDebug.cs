/*
 * Empty MonoBehaviour component with no fields and no behaviour of its own.
 */
using UnityEngine;

public class AccelFactorSelectorDebug : MonoBehaviour
{
    public AccelFactorSelectorDebug()
    {
        return;
    }

}
