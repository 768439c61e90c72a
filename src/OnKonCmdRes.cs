/*
 * A callback that delivers a boolean result together with a Hashtable of accompanying data.
 */
using System.Collections;

public delegate void OnKonCmdRes(bool res, Hashtable ht);
