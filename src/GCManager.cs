/*
 * Exposes an inspector-editable frame frequency, default 30, and nothing else.
 */
using UnityEngine;

public class GCManager : MonoBehaviour {
	
	public int FrameFreq = 30;

}
