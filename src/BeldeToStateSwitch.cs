/// <summary>
/// What the admin forms ask their owner to do after drawing a frame; NONE means stay as is.
/// </summary>
public enum BeldeToStateSwitch
{
	NONE,
	SHOW_LIST,
	SHOW_CHALLENGE,
	ADD_NEW,
	ADD_NEW_AFTER_LAST,
	ADD_NEW_AFTER_LAST_CLONE_SELECTED,
	REMOVE_SELECTED,
	SAVE_SELECTED_TO_FILE,
	ADD_FROM_FILE
}
