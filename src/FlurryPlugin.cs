/*
 * Declares static analytics calls for sessions, user ID, a logging switch and named events; every
 * body is empty, so each call returns without effect.
 */
using UnityEngine;

#region FlurryPlugin 

public class FlurryPlugin 
{		
#region platform_dispatch
 public static void _startSession(string appID) {}
 
 public static void _endSession() {}
	
 public static void _setUserId(string uid) {}
	
 public static void _setEventLoggingEnabled(bool val) {}

 public static void _logEvent(string evnName) { }

 /// <summary>
 /// Event parameters come as pairs of strings, each type string before its value; the P2 and P3
 /// variants repeat this pattern.
 /// </summary>
 public static void _logEventP1(string evnName, string param1Type, string param1 ){ }
	
 public static void _logEventP2(string evnName, string param1Type, string param1, string param2Type, string param2 ) { }

 public static void _logEventP3(string evnName, string param1Type, string param1,string param2Type, string param2, string param3Type, string param3 ) { }
#endregion // platform_dispatch
}

#endregion
