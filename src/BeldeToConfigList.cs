/*
 * Draws a table of challenges with IMGUI and reports the user's choice to the caller as a
 * BeldeToStateSwitch, while keeping which rows are checked and which row was opened. SetChallenges
 * supplies the rows and resets a parallel list of check flags, one per row by index. DrawGUI reads
 * and updates those flags on each GUI pass, and the Get methods turn the flags or the opened row
 * into ids or challenge objects. Callers act on the returned switch and then query the selection.
 */
using UnityEngine;

public class BeldeToConfigList {
	private const int PANEL_WIDTH = 950;
	private System.Collections.Generic.List<BeldeToData> mobDatas = null;
	public System.Collections.Generic.List<bool> mobDataChecked = null;
	private BeldeToData selectedChallenge = null;

	/// <summary>
	/// Returns the first action triggered during this GUI pass, or NONE. With allowEdit false no
	/// checkboxes or action buttons are drawn, so only SHOW_CHALLENGE or NONE can come back.
	/// </summary>
	public BeldeToStateSwitch DrawGUI(GUISkin gs, bool allowEdit) {
		GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
		GUILayout.Space(24);
		GUILayout.Label("ID", gs.GetStyle("Label"), GUILayout.Width(120));
		GUILayout.Label("TITLE", gs.GetStyle("Label"), GUILayout.Width(160));
		GUILayout.Label("SUBTITLE", gs.GetStyle("Label"), GUILayout.Width(120));
		GUILayout.Label("OBJECTIVE", gs.GetStyle("Label"), GUILayout.Width(100));
		GUILayout.Label("CURRENT", gs.GetStyle("Label"), GUILayout.Width(100));
		GUILayout.Label("DURATION", gs.GetStyle("Label"), GUILayout.Width(180));
		GUILayout.Label("STATE", gs.GetStyle("Label"), GUILayout.Width(80));
		GUILayout.Space(24);
		GUILayout.EndHorizontal();

		if (mobDatas != null) {
			for (int i = 0; i < mobDatas.Count; i++) {
				GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
				if (allowEdit) {
					// Each checkbox writes its state back to the flag at the same index, which is
					// why mobDataChecked must hold one entry per row.
					mobDataChecked[i] = GUILayout.Toggle(mobDataChecked[i], string.Empty, gs.GetStyle("Toggle"), GUILayout.Width(16));
				}
				else {
					GUILayout.Space(24);
				}

				System.DateTime dtBegin = DateUtil.ConvertToDateTime(mobDatas[i].StartDate);
				// The duration column runs from the start date to start plus
				// ChallengeDurationInDays, so a 7-day challenge shows an end seven days after its
				// start.
				System.DateTime dtEnd = dtBegin.AddDays(mobDatas[i].ChallengeDurationInDays);
				// The strings these text fields return are not stored, so the rows show the values
				// without changing them.
				GUILayout.TextField(mobDatas[i].ChallengeId.ToString(), gs.GetStyle("TextField"), GUILayout.Width(120));
				GUILayout.TextField(mobDatas[i].DefTitle.ToString(), gs.GetStyle("TextField"), GUILayout.Width(160));
				GUILayout.TextField(mobDatas[i].DefSubtitle.ToString(), gs.GetStyle("TextField"), GUILayout.Width(120));
				GUILayout.TextField(mobDatas[i].QualifObjective.ToString(), gs.GetStyle("TextField"), GUILayout.Width(100));
				GUILayout.TextField(mobDatas[i].QualifCurrent.ToString(), gs.GetStyle("TextField"), GUILayout.Width(100));
				GUILayout.TextField(DateUtil.ConvertToString(dtBegin) + " - " + DateUtil.ConvertToString(dtEnd), gs.GetStyle("TextField"), GUILayout.Width(180));
				GUILayout.TextField(mobDatas[i].State.ToString(), gs.GetStyle("TextField"), GUILayout.Width(80));
				if (GUILayout.Button("...", gs.GetStyle("ButtonRow"), GUILayout.Width(24))) {
					// The opened row is kept for GetSelectedChallenge and GetSelectedChallengeId,
					// and the remaining rows are not drawn in this pass.
					selectedChallenge = mobDatas[i];
					return BeldeToStateSwitch.SHOW_CHALLENGE;
				}
				GUILayout.EndHorizontal();
			}
		}

		GUILayout.BeginVertical(GUILayout.Height(12));
		GUILayout.Space(16);
		GUILayout.EndVertical();
		if (allowEdit) {
			GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
			if (GUILayout.Button("Add New", gs.GetStyle("Button"))) {
				return BeldeToStateSwitch.ADD_NEW;
			}

			if (GUILayout.Button("Add New After Last", gs.GetStyle("Button"))) {
				return BeldeToStateSwitch.ADD_NEW_AFTER_LAST;
			}

			if (GUILayout.Button("Add New After Last (Clone Selected)", gs.GetStyle("Button"))) {
				// Cloning needs exactly one checked row, so callers can take element 0 of
				// GetSelectedChallenges; with none or several checked, the click does nothing.
				if (GetSelectedChallengeIds().Count == 1) {
					return BeldeToStateSwitch.ADD_NEW_AFTER_LAST_CLONE_SELECTED;
				}
			}

			if (GUILayout.Button("Remove Selected", gs.GetStyle("Button"))) {
				// Removing and saving need at least one checked row.
				if (GetSelectedChallengeIds().Count > 0) {
					return BeldeToStateSwitch.REMOVE_SELECTED;
				}
			}

			if (GUILayout.Button("Save Selected To File", gs.GetStyle("Button"))) {
				if (GetSelectedChallengeIds().Count > 0) {
					return BeldeToStateSwitch.SAVE_SELECTED_TO_FILE;
				}
			}

			if (GUILayout.Button("Add From File", gs.GetStyle("Button"))) {
				return BeldeToStateSwitch.ADD_FROM_FILE;
			}
			GUILayout.EndHorizontal();
		}

		return BeldeToStateSwitch.NONE;
	}

	public void SetChallenges(System.Collections.Generic.List<BeldeToData> mobDatas) {
		// Null is ignored and leaves the current rows and checks as they were; otherwise every
		// check flag starts cleared.
		if (mobDatas != null) {
			this.mobDatas = mobDatas;
			
			mobDataChecked = new System.Collections.Generic.List<bool>(mobDatas.Count);
			for (int iIndex = 0; iIndex < mobDatas.Count; iIndex++) {
				mobDataChecked.Add(false);
			}
		}
	}

	public System.Collections.Generic.List<BeldeToData> GetChallenges() {
		// Gives an empty list instead of null before any challenges are set.
		if (mobDatas == null) {
			return new System.Collections.Generic.List<BeldeToData>();
		}

		return mobDatas;
	}

	public System.Collections.Generic.List<int> GetSelectedChallengeIds() {
		System.Collections.Generic.List<int> selectedChallenges = new System.Collections.Generic.List<int>();
		
		// Maps each checked flag to the ChallengeId of the row at the same index.
		for (int iIndex = 0; iIndex < mobDataChecked.Count; iIndex++) {
			if (mobDataChecked[iIndex]) {
				selectedChallenges.Add(mobDatas[iIndex].ChallengeId);
			}
		}

		return selectedChallenges;
	}

	public System.Collections.Generic.List<BeldeToData> GetSelectedChallenges() {
		System.Collections.Generic.List<BeldeToData> selectedChallenges = new System.Collections.Generic.List<BeldeToData>();
		
		for (int iIndex = 0; iIndex < mobDataChecked.Count; iIndex++) {
			if (mobDataChecked[iIndex]) {
				selectedChallenges.Add(mobDatas[iIndex]);
			}
		}
		
		return selectedChallenges;
	}

	public int GetSelectedChallengeId() {
		if (selectedChallenge != null) {
			return selectedChallenge.ChallengeId;
		}

		// -1 means no row has been opened yet.
		return -1;
	}

	public BeldeToData GetSelectedChallenge() {
		return selectedChallenge;
	}

	private int getTimeLeft(int idx){
		System.DateTime dtTemp = DateUtil.ConvertToDateTime(mobDatas[idx].StartDate);
		dtTemp = dtTemp.AddDays(mobDatas[idx].ChallengeDurationInDays);

		// Whole days from now until the end date, truncated toward zero by the cast: 2.7 days left
		// gives 2, and half a day past the end gives 0.
		return (int)(dtTemp - System.DateTime.Now).TotalDays;
	}
};
