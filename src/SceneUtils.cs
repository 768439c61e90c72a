/*
 * Reports whether the loaded scene's name begins with "InGame".
 */
using System;

using UnityEngine;

public class SceneUtils
{
	static public bool IsCurrentSceneInGame() {
		return Application.loadedLevelName.StartsWith("InGame");
	}
}
