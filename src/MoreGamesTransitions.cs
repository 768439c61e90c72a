/*
 * On start, registers a transition from the MoreGames state, named LoadMainMenu, that loads the
 * main menu level. If no transition manager is assigned, it uses the one on the same object.
 */
using UnityEngine;

public class MoreGamesTransitions : MonoBehaviour
{
	public GUI3DTransitionManager TransitionManager;

	private void Start()
	{
		if (this.TransitionManager == null)
		{
			this.TransitionManager = base.GetComponent<GUI3DTransitionManager>();
		}
		this.TransitionManager.AddLoadSceneTransition("MoreGames", "LoadMainMenu", true, Loader.GetMainMenuLevelName(), true, true, true);
	}
}
