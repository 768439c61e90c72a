/*
 * An editor form in Unity's immediate-mode GUI that creates, edits and reloads one challenge
 * record on a server. Each frame DrawGUI redraws every control from the private fields and writes
 * the edited values straight back into them. Enum choices are kept as name strings and turned into
 * enum values only when UpdateMobDataFromForm builds a BeldeToData to validate and send through
 * BeldeToManager. Server replies arrive in callbacks, which refill the fields through
 * UpdateFormFromMobData or ClearForm. Pop-ups for enum lists and the icon picker are modal windows
 * whose open or closed state lives in fields that persist between frames. Callers prepare the form
 * with EditChallenge, NewChallenge or NewChallengeAfterLast and then call DrawGUI every frame.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class BeldeToChallengeForm
{
    // sizes of the main panel
    private const int PANEL_WIDTH = 950;
    /// <summary>
    /// Inner widths for the boxed sections nest inside the 950-pixel area: 940 for the framed
    /// vertical group and 930 for the rows inside it.
    /// </summary>
    private const int PANEL_WIDTH_INTERNAL1 = PANEL_WIDTH - 10;
    private const int PANEL_WIDTH_INTERNAL2 = PANEL_WIDTH_INTERNAL1 - 10;

    // id identifica unicamente cada challenge (es solo para gestion interna del sistema)
    private int challengeId = 1;

    // qualifObjective es el objetivo total del challenge, qualifCurrent el progreso actual
    private int qualifObjective = 1000;
    /// <summary>
    /// ShowNumber clamps both values to 0 or more, but nothing ties the current progress to the
    /// objective.
    /// </summary>
    private int qualifCurrent = 0;

    // etiquetas de start time, duracion challenge
    private string startDate = DateUtil.ConvertToString(DateTime.Now).ToString();
    /// <summary>
    /// The length in days, sent as ChallengeDurationInDays; NewChallengeAfterLast copies it from
    /// the latest challenge.
    /// </summary>
    private int durationInDays = 7;

    // reward: reward item id, con item count asociado
    private string rewardType = BeldeToRewardType.NONE.ToString();
    /// <summary>
    /// Free text that is sent as typed; it is not checked against the reward type here.
    /// </summary>
    private string rewardItemId = string.Empty;
    private int rewardItemCount = 1;

    // textos a mostrar en mob
    private string title = string.Empty;
    private string subtitle = string.Empty;
    private string desc = string.Empty;

    // imagen a mostrar para el challenge
    private string iconGroup = string.Empty;
    private string iconId = string.Empty;

    // parametros de requirements para el challenge
    private string trackType = BeldeToTrackType.FLATLAND.ToString();
    private string trackLevel = BeldeToTrackLevel.EASY.ToString();
    /// <summary>
    /// Shown with ShowNumber's default range, so the editor keeps it at 0 or above.
    /// </summary>
    private int maxDeaths = 0;

    // estado de los challenges
    private string state = BeldeToChallengeState.OPEN.ToString();

    // parametros de Vehicle
    private string Vehicle = BeldeToVehicleType.NORMAL.ToString();
    private string VehicleShopItemId = string.Empty;

    // parametros de requirements para el Weather
    private string WeatherId = BeldeToWeatherType.NORMAL.ToString();
    /// <summary>
    /// Only the control enforces this range: a value loaded by UpdateFormFromMobData that lies
    /// outside it is clamped the next time ShowNumber draws it.
    /// </summary>
    private int WeatherLevel = 0; // entre 0 y 4

    // parametros para Powerup
    private int MaxTime = 0;
    /// <summary>
    /// Clamped to 0 or above in the form; the arrow buttons step it by 500.
    /// </summary>
    private int MaxDistance = 0;
    private string BombType = BeldeToBombType.NONE.ToString();
    /// <summary>
    /// Sent as a plain int with no unit applied here; it is clamped to 0 or above when drawn.
    /// </summary>
    private int BombDuration = 0;

    // Flags Enemigos y Trampas que estan INACTIVOS durante el challenge
    private bool DisablePenguin = false;
    private bool DisableBombPenguin = false;
    private bool DisableSpearEskimo = false;
    private bool DisableNpcSingleEskimo = false;
    private bool DisableNpcDoubleEskimo = false;
    private bool DisableNpcEskimoCarrier = false;
    private bool DisableNpcEskimoBombs = false;
    private bool DisableAllTraps = false;

    // flags para powerup durante los Vehiculos
    private bool VehicleIndestructible = false;

    // parametros de requirements para la mision asociada al challenge
    private string MissionType = global::MissionType.None.ToString();
    private int MissionAmount = 0;
    private int MissionAmountProgress = 0;
    private string MissionIconType = global::MissionIconType.None.ToString();
    private bool MissionSingleEvent = false;
    private bool MissionSingleLife = false;
    private string MissionAvatarState = ActionCode.NONE.ToString();
    private string MissionUsingVehicleId = string.Empty;
    private string MissionItemId = string.Empty;
    private string MissionItemTag = string.Empty;
    private string MissionItemType = global::ItemType.None.ToString();
    private string MissionNpcType = global::NpcType.None.ToString();
    private int MissionAdrenalineMultiplier = 0;

    /// <summary>
    /// Set at the start of each DrawGUI call; every Show* helper reads styles from it, so they work
    /// only while DrawGUI is running.
    /// </summary>
    private GUISkin gs;

    /// <summary>
    /// Chooses between the "Add to Server" and "Update on Server" buttons and hides "Read from
    /// Server" while true; a successful add sets it back to false.
    /// </summary>
    private bool newChallenge;

    // dropDown info
    private string showingDropDownForLabel;
    /// <summary>
    /// Names of the enum whose pop-up is open, filled each frame while the pop-up is shown and read
    /// by DropDownWindow.
    /// </summary>
    private string[] dropDownNames;
    /// <summary>
    /// Stays null until a button in DropDownWindow is clicked; ShowDropDown takes it on its next
    /// call for that label and resets it to null.
    /// </summary>
    private string dropDownSelection;
    /// <summary>
    /// The value held when the pop-up was opened; DropDownWindow tints the matching entry green.
    /// </summary>
    private string originalSelection;
    /// <summary>
    /// True while an enum pop-up is open; DrawGUI uses it, along with editingSkin, to dim the
    /// screen.
    /// </summary>
    private bool dropDownVisible;
    /// <summary>
    /// Scroll position of the enum list; it is kept between openings because nothing resets it.
    /// </summary>
    private Vector2 dropDownScroll;

    // editing skin info
    private bool editingSkin;
    /// <summary>
    /// Like showingDropDownForLabel, the label text is the key, so only the icon control with this
    /// label draws the picker.
    /// </summary>
    private string editingSkinLabel;
    /// <summary>
    /// Working copies that the picker window edits; ShowGUI3DSkin copies them back into its ref
    /// arguments every frame while the picker is open.
    /// </summary>
    private string editingSkinIconGroup;
    private string editingSkinIconId;
    private Vector2 skinGroupScroll;
    private Vector2 skinIdScroll;

    /// <summary>
    /// Fields start from their initializers, which give challengeId 1, while ClearForm uses -1;
    /// callers normally go through one of the prepare methods.
    /// </summary>
    public BeldeToChallengeForm()
	{
	}

    /// <summary>
    /// Must run inside Unity's OnGUI, because GUILayout calls are only valid there. It returns
    /// SHOW_LIST when Close is pressed and NONE on all other frames.
    /// </summary>
    public BeldeToStateSwitch DrawGUI(GUISkin gs)
    {
        this.gs = gs;
        GUILayout.BeginArea(new Rect(0, 0, PANEL_WIDTH, Screen.height));
        // General information
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
        // The returned number is not stored, so edits or arrow clicks on the Id do not stick.
        // challengeId changes only through ClearForm, server reads, the add flow and the prepare
        // methods.
        ShowNumber(challengeId, "Id:", 40, int.MinValue, int.MaxValue, 1);
        // Passes the fields by ref so that picks made in the icon window land directly in
        // iconGroup and iconId.
        ShowGUI3DSkin(ref iconGroup, ref iconId, "Challenge Icon:", 160);
        GUILayout.Space(128);
        // Draws the chosen icon preview at a fixed rectangle in area coordinates, to the right of
        // the header row; it draws nothing while either part is empty.
        DrawGUI3DSkin(iconGroup, iconId, new Rect(860, 2, 76, 76));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
        // The arrows move the objective by 1000 at a time, from 0 up to int.MaxValue.
        qualifObjective = ShowNumber(qualifObjective, "Objective (Required / Current):", 280, 0, int.MaxValue, 1000);
        qualifCurrent = ShowNumber(qualifCurrent, "/", 9, 0, int.MaxValue, 1);
        GUILayout.Space(128);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
        rewardType = ShowDropDown(rewardType, typeof(BeldeToRewardType), "Reward Type:", 120);
        rewardItemId = ShowTextField(rewardItemId, "Reward Item Id:", 120);
        rewardItemCount = ShowNumber(rewardItemCount, "Item Count", 80);
        GUILayout.EndHorizontal();
        GUILayout.BeginVertical(GUILayout.Width(PANEL_WIDTH));
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
        title = ShowTextField(title, "Title:", 120);
        subtitle = ShowTextField(subtitle, "Subtitle:", 120);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
        GUILayout.Space(10);
        GUILayout.Label("Description:", gs.GetStyle("Label"), GUILayout.Width(120));
        // The description uses a raw TextArea with the "TextArea" style and a fixed height of 60,
        // not the ShowTextArea helper.
        desc = GUILayout.TextArea(desc, gs.GetStyle("TextArea"), GUILayout.Height(60));
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
        // The date is plain text with no check here; DateUtil.ConvertToInt32 parses it only when
        // the form is turned into data for the server.
        startDate = ShowTextField(startDate, "Start Date (DD/MM/YYYY):", 200);
        durationInDays = ShowNumber(durationInDays, "Duration (days):", 120);
        state = ShowDropDown(state, typeof(BeldeToChallengeState), "State:", 80);
        GUILayout.EndHorizontal();

        ShowMobRequirements();

        ShowMobMission();

        // buttons
        GUILayout.Space(5);
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));

        // add/update
        if (this.newChallenge == true)
        {
            // GUILayout.Button returns true only in the frame of the click, so each click starts
            // exactly one add.
            if (GUILayout.Button("Add to Server", gs.GetStyle("Button")))
            {
                AddToServer();
            }
        }
        else if (GUILayout.Button("Update on Server", gs.GetStyle("Button")))
        {
            UpdateOnServer();
        }

        // read from db
        if( ! this.newChallenge && challengeId >= 0 && GUILayout.Button("Read from Server", gs.GetStyle("Button")))
        {
            // Reachable only for an existing challenge with a non-negative id. Because &&
            // short-circuits, the button is not drawn at all otherwise, for example after a failed
            // add has set challengeId to -1.
            ReadFromServer();
        }

        if (GUILayout.Button("Close", gs.GetStyle("Button")))
        {
            // Tells the caller to switch back to the challenge list; the form keeps its field
            // values.
            return BeldeToStateSwitch.SHOW_LIST;
        }

        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        // Drawn after the area, so the box covers the form. GUI windows draw above ordinary
        // controls, so the open pop-up stays visible above the dimming.
        if (this.dropDownVisible || this.editingSkin)
        {
            // dim background if showing drop down
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
        }
        return BeldeToStateSwitch.NONE;
    }

    /// <summary>
    /// Draws the requirements box inside a vertical group framed with the "TextField" style. Each
    /// row assigns its control's return value back to the matching field.
    /// </summary>
    private void ShowMobRequirements()
    {
        GUILayout.Space(5);
        GUILayout.BeginVertical(gs.GetStyle("TextField"), GUILayout.Width(PANEL_WIDTH_INTERNAL1));

        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        trackType = ShowDropDown(trackType, typeof(BeldeToTrackType), "Track Type:", 140);
        trackLevel = ShowDropDown(trackLevel, typeof(BeldeToTrackLevel), "Track Level:", 140);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        Vehicle = ShowDropDown(Vehicle, typeof(BeldeToVehicleType), "Req. Vehicle:", 180);
        VehicleShopItemId = ShowTextField(VehicleShopItemId, "Req. Vehicle Shop Item Id:", 180);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        WeatherId = ShowDropDown(WeatherId, typeof(BeldeToWeatherType), "Req. Weather Id:", 180);
        GUILayout.Space(10);
        // Limits the weather level to 0–4. The arrows step by 1, and a typed 7 is clamped to 4 in
        // the same frame.
        WeatherLevel = ShowNumber(WeatherLevel, "Req. Weather Lvl:", 180, 0, 4);
        GUILayout.EndHorizontal();

        // req. estadisticos time y distancia
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        // Limits the maximum time to 0–3600 with a step of 10; a typed 3605 becomes 3600.
        MaxTime = ShowNumber(MaxTime, "Req. Max Time:", 180, 0, 3600, 10);
        GUILayout.Space(10);
        MaxDistance = ShowNumber(MaxDistance, "Req. Max Distance:", 180, 0, int.MaxValue, 500);
        GUILayout.Space(10);
        // Default range of 0 to int.MaxValue, step 1.
        maxDeaths = ShowNumber(maxDeaths, "Req. Max Deaths:", 180);
        GUILayout.EndHorizontal();

        // powerup
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        BombType = ShowDropDown(BombType, typeof(BeldeToBombType), "Bomb Type:", 180);
        GUILayout.Space(10);
        BombDuration = ShowNumber(BombDuration, "Bomb Duration:", 180);
        GUILayout.EndHorizontal();

        // flags enemigos INACTIVOS
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        DisablePenguin = ShowCheckbox(DisablePenguin, "No Penguin:", 180);
        DisableBombPenguin = ShowCheckbox(DisableBombPenguin, "No BombPenguin:", 180);
        DisableSpearEskimo = ShowCheckbox(DisableSpearEskimo, "No Spear Eskimo:", 180);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        DisableNpcSingleEskimo = ShowCheckbox(DisableNpcSingleEskimo, "No NPC Eskimo:", 180);
        DisableNpcDoubleEskimo = ShowCheckbox(DisableNpcDoubleEskimo, "No NPC Eskimo Double:", 180);
        DisableNpcEskimoCarrier = ShowCheckbox(DisableNpcEskimoCarrier, "No NPC Eskimo Carrier:", 180);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        DisableNpcEskimoBombs = ShowCheckbox(DisableNpcEskimoBombs, "No NPC Eskimo Bombs:", 180);
        DisableAllTraps = ShowCheckbox(DisableAllTraps, "No Traps:", 180);
        VehicleIndestructible = ShowCheckbox(VehicleIndestructible, "No Vehicle Damage:", 180);
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws the mission box with the same framing as the requirements section; it runs after it
    /// within DrawGUI.
    /// </summary>
    private void ShowMobMission()
    {
        GUILayout.Space(10);
        GUILayout.BeginVertical(gs.GetStyle("TextField"), GUILayout.Width(PANEL_WIDTH_INTERNAL1));

        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        MissionType = ShowDropDown(MissionType, typeof(MissionType), "Mission type:", 180);
        GUILayout.Space(10);
        MissionAmount = ShowNumber(MissionAmount, "Mission Amount:", 120);
        GUILayout.Space(10);
        MissionAmountProgress = ShowNumber(MissionAmountProgress, "Mission Amount Progress:", 180);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        MissionIconType = ShowDropDown(MissionIconType, typeof(MissionIconType), "Mission Icon:", 180);
        // Turns the icon-type name into an enum, falling back to None, then into a skin id, and
        // previews it from the "Mission_Icons" group at a fixed rectangle; Space(60) leaves room
        // in the layout row.
        string iconId = MissionIconFactory.GetSkinId(BeldeToConfigUtils.GetClosestNonAmbiguousEnum<MissionIconType>(MissionIconType, global::MissionIconType.None));
        DrawGUI3DSkin("Mission_Icons", iconId, new Rect(880, 540, 40, 40));
        GUILayout.Space(60);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        MissionSingleEvent = ShowCheckbox(MissionSingleEvent, "Mission Single Event:", 180);
        MissionSingleLife = ShowCheckbox(MissionSingleLife, "Mission Single Life:", 180);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        MissionAvatarState = ShowDropDown(MissionAvatarState, typeof(ActionCode), "Mission Avatar State:", 180);
        MissionUsingVehicleId = ShowTextField(MissionUsingVehicleId, "Mission Using Vehicle:", 180);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        MissionItemId = ShowTextField(MissionItemId, "Mission Item Id:", 180);
        MissionItemTag = ShowTextField(MissionItemTag, "Mission Item Tag:", 180);
        MissionItemType = ShowDropDown(MissionItemType, typeof(ItemType), "Mission Item Type:", 180);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH_INTERNAL2));
        MissionNpcType = ShowDropDown(MissionNpcType, typeof(NpcType), "Mission Npc Type:", 180);
        MissionAdrenalineMultiplier = ShowNumber(MissionAdrenalineMultiplier, "Mission Adrenaline Multiplier:", 220);
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// A dropdown that runs across several frames. A click on the value button stores this label
    /// and the current value. While the label matches and no choice has been made, the pop-up is
    /// drawn. Once DropDownWindow records a choice, the next call for this label returns it and
    /// clears the shared state. The caller must store the return value.
    /// </summary>
    private string ShowDropDown(string value, Type enumType, string label, int width)
    {
        GUILayout.Space(10);
        if( ! string.IsNullOrEmpty(label))
            GUILayout.Label(label, gs.GetStyle("Label"), GUILayout.Width(width));

        // Runs every frame, so a stored name that does not match exactly is replaced by the
        // closest enum name as soon as the caller stores the result.
        value = BeldeToConfigUtils.GetClosestNonAmbiguousEnumName(value, enumType);

        if (GUILayout.Button(value))
        {
            showingDropDownForLabel = label;
            originalSelection = value;
        }

        if (label == showingDropDownForLabel)
        {
            if (dropDownSelection == null)
            {
                dropDownNames = Enum.GetNames(enumType);

                // The height allows 20 pixels plus 30 per entry: 5 names give 170. It is capped at
                // 200 pixels less than the screen height, so 30 names (920) on a 768-pixel screen
                // give 568.
                int dialogHeight = 20 + 30 * dropDownNames.Length;
                int dialogWidth = 250;
                if (dialogHeight > Screen.height - 200)
                {
                    dialogHeight = Screen.height - 200;
                }

                // Centred on screen with window id 0, which the icon picker also uses.
                GUI.ModalWindow(0, new Rect((Screen.width - dialogWidth) / 2, (Screen.height - dialogHeight) / 2,
                    dialogWidth, dialogHeight), DropDownWindow, label, gs.GetStyle("TextField"));

                // sometimes window loses focus, bring it back to front
                GUI.BringWindowToFront(0);

                dropDownVisible = true;
            }
            else
            {
                // The choice made in the pop-up replaces the value. Clearing the three state
                // fields closes the pop-up, since the branch above no longer runs for this label.
                value = dropDownSelection;
                value = BeldeToConfigUtils.GetClosestNonAmbiguousEnumName(value, enumType);
                showingDropDownForLabel = null;
                dropDownSelection = null;
                dropDownVisible = false;
            }
        }
        return value;
    }

    /// <summary>
    /// The window callback for the enum pop-up. Space(22) clears the title bar. Clicking a name
    /// only records it in dropDownSelection; ShowDropDown closes the pop-up on its next call.
    /// </summary>
    private void DropDownWindow(int windowId)
    {
        GUILayout.Space(22);
        dropDownScroll = GUILayout.BeginScrollView(dropDownScroll, false, true, GUILayout.MaxHeight(Screen.height - 200));
        for (int i = 0; i < dropDownNames.Length; i++)
        {
            if (dropDownNames[i] == originalSelection)
            {
                GUI.color = Color.green;
            }
            else
            {
                GUI.color = Color.white;
            }
            if (GUILayout.Button(dropDownNames[i]))
            {
                dropDownSelection = dropDownNames[i];
            }
        }
        // Resets the tint so that controls drawn after the list are not left green.
        GUI.color = Color.white;
        GUILayout.EndScrollView();
    }

    /// <summary>
    /// A toggle drawn as a button whose text shows the current state; one click flips the value for
    /// the returned result.
    /// </summary>
    private bool ShowCheckbox(bool value, string label, int width)
    {
        GUILayout.Space(10);
        GUILayout.Label(label, gs.GetStyle("Label"), GUILayout.Width(width));
        if (value)
        {
            if (GUILayout.Button("TRUE"))
            {
                value = false;
            }
        }
        else
        {
            if (GUILayout.Button("FALSE"))
            {
                value = true;
            }
        }
        return value;
    }

    /// <summary>
    /// Text is parsed first. A non-numeric entry such as "12a" keeps the previous value, and an
    /// empty box gives 0. Then the arrows add or subtract the step, and the result is clamped to
    /// min–max: with min 0, "&lt;" on 0 gives -1 and then 0. In C#'s default unchecked context,
    /// "&gt;" near int.MaxValue wraps to a negative number, which is then clamped to min.
    /// </summary>
    private int ShowNumber(int value, string label, int width, int min = 0, int max = int.MaxValue, int step = 1)
    {
        GUILayout.Space(10);
        if( !string.IsNullOrEmpty(label))
            GUILayout.Label(label, gs.GetStyle("Label"), GUILayout.Width(width));

        string strText = GUILayout.TextField(value.ToString(), gs.GetStyle("TextField"));
        int tmp = 0;
        if (int.TryParse(strText, out tmp))
        {
            value = tmp;
        }
        else if (strText.Length == 0)
            value = 0;

        if (GUILayout.Button("<", GUILayout.Width(20)))
        {
            value -= step;
        }

        if (GUILayout.Button(">", GUILayout.Width(20)))
        {
            value += step;
        }

        if (value < min)
            value = min;
        else if (value > max)
            value = max;

        return value;
    }

    /// <summary>
    /// The icon control. A click copies the current group and id into the editing fields and opens
    /// the picker. While editingSkin is set and this label is the active one, the picker window is
    /// drawn each frame and its working values are written back through the refs, so selections
    /// take effect at once.
    /// </summary>
    private void ShowGUI3DSkin(ref string iconGroup, ref string iconId, string label, int width)
    {
        GUILayout.Space(10);
        if (!string.IsNullOrEmpty(label))
            GUILayout.Label(label, gs.GetStyle("Label"), GUILayout.Width(width));

        if (GUILayout.Button(iconGroup + "/" + iconId))
        {
            editingSkinLabel = label;
            editingSkinIconGroup = iconGroup;
            editingSkinIconId = iconId;
            editingSkin = true;
        }

        if (editingSkin && label == editingSkinLabel)
        {
            int dialogWidth = 600;
            int dialogHeight = 500;

            GUI.ModalWindow(0, new Rect((Screen.width - dialogWidth) / 2, (Screen.height - dialogHeight) / 2,
                dialogWidth, dialogHeight), GUI3DSkinWindow, label, gs.GetStyle("TextField"));

            // sometimes window loses focus, bring it back to front
            GUI.BringWindowToFront(0);

            // Writes back on every frame the picker is open, not only when it closes; CLOSE just
            // stops the writes by clearing editingSkin.
            iconGroup = editingSkinIconGroup;
            iconId = editingSkinIconId;
        }
    }

    /// <summary>
    /// The picker window callback. Each frame it fetches and sorts the group names and the skins of
    /// the working group. A click sets the group or the skin id, and the skin column follows a new
    /// group from the next frame. The selected skin id is kept when the group changes.
    /// </summary>
    private void GUI3DSkinWindow(int windowId)
    {
        GUILayout.Space(22);
        if (GUILayout.Button("CLOSE"))
        {
            // Clearing the flag hides the window from the next frame, because ShowGUI3DSkin then
            // stops opening it and DrawGUI stops dimming.
            editingSkin = false;
        }
        GUILayout.BeginHorizontal();
        string[] groups1 = GUI3DGlobalParameters.Instance.GetGroups();
        string[] skinsList1 = GUI3DGlobalParameters.Instance.GetSkinsList(editingSkinIconGroup);
        Array.Sort(groups1);
        Array.Sort(skinsList1);
        skinGroupScroll = GUILayout.BeginScrollView(skinGroupScroll, false, true, GUILayout.Width(250));
        for (int i = 0; i < groups1.Length; i++)
        {
            if (groups1[i] == editingSkinIconGroup)
            {
                GUI.color = Color.green;
            }
            else
            {
                GUI.color = Color.white;
            }
            if (GUILayout.Button(groups1[i]))
            {
                editingSkinIconGroup = groups1[i];
            }
        }
        GUI.color = Color.white;
        GUILayout.EndScrollView();

        skinIdScroll = GUILayout.BeginScrollView(skinIdScroll, false, true, GUILayout.Width(250));
        for (int i = 0; i < skinsList1.Length; i++)
        {
            if (skinsList1[i] == editingSkinIconId)
            {
                GUI.color = Color.green;
            }
            else
            {
                GUI.color = Color.white;
            }
            if (GUILayout.Button(skinsList1[i]))
            {
                editingSkinIconId = skinsList1[i];
            }
        }
        GUI.color = Color.white;
        GUILayout.EndScrollView();

        GUILayout.EndHorizontal();

        // Previews the working choice inside the window, to the right of the two 250-pixel
        // columns.
        DrawGUI3DSkin(editingSkinIconGroup, editingSkinIconId, new Rect(510, 250, 80, 80));
    }

    /// <summary>
    /// Returns the edited text, which the caller must assign back for the edit to persist.
    /// </summary>
    private string ShowTextField(string value, string label, int width)
    {
        GUILayout.Space(10);
        if (!string.IsNullOrEmpty(label))
            GUILayout.Label(label, gs.GetStyle("Label"), GUILayout.Width(width));

        value = GUILayout.TextField(value, gs.GetStyle("TextField"));
        return value;
    }

    /// <summary>
    /// Same pattern as ShowTextField but multi-line, still styled as "TextField".
    /// </summary>
    private string ShowTextArea(string value, string label, int width)
    {
        GUILayout.Space(10);
        if (!string.IsNullOrEmpty(label))
            GUILayout.Label(label, gs.GetStyle("Label"), GUILayout.Width(width));

        value = GUILayout.TextArea(value, gs.GetStyle("TextField"));
        return value;
    }

    /// <summary>
    /// The first stage of adding. It validates the form data, then fetches the challenge list so
    /// that OnGetChallengeListEndAddToServer can choose the next id; the record itself is sent in
    /// that callback.
    /// </summary>
    private void AddToServer()
    {
        BeldeToData mobData = UpdateMobDataFromForm();

        // run validation
        string messageErr;
        if ( ! mobData.Validate(out messageErr))
        {
            BeldeToMainForm.Instance.ShowError("Error: " + messageErr, 5);
            return;
        }

        // shows message
        BeldeToMainForm.Instance.ShowMessage("Adding to server (1/2)");

        // read challenges, read the challengesId for the new add
        BeldeToManager.GetChallengeList(BeldeToLanguage.DEFAULT, true, true, true, OnGetChallengeListEndAddToServer);
    }

    /// <summary>
    /// Picks the new id as one more than the highest existing id: ids 3, 7 and 5 give 8, and an
    /// empty list gives 1. When res is false nothing further happens and the "(1/2)" message is
    /// left showing.
    /// </summary>
    private void OnGetChallengeListEndAddToServer(bool res, List<BeldeToData> beldeToDatas)
    {
        // update challengeId
        int maxChallengeId = 0;
        if (res)
        {
            for (int i = 0; i < beldeToDatas.Count; ++i)
            {
                maxChallengeId = Mathf.Max(maxChallengeId, beldeToDatas[i].ChallengeId);
            }

            // The data must be rebuilt after this assignment, because the object built in
            // AddToServer still carries the old id.
            this.challengeId = maxChallengeId + 1;

            // update add
            BeldeToData mobData = UpdateMobDataFromForm();

            BeldeToMainForm.Instance.ShowMessage("Adding to server (2/2)");

            BeldeToManager.Add(mobData, OnAddToServerEnd);
        }
    }

    /// <summary>
    /// On success the form switches to edit mode, which shows the Update and Read buttons. On
    /// failure the id is set to -1, which keeps Read hidden even in edit mode.
    /// </summary>
    private void OnAddToServerEnd(bool res, string str)
    {
        if (res)
            this.newChallenge = false;
        else
        {
            this.challengeId = -1;
        }

        BeldeToMainForm.Instance.ClearMessage();
        if (!res)
            BeldeToMainForm.Instance.ShowError("Error: " + str, 5);
    }

    /// <summary>
    /// Sends the current fields through the same BeldeToManager.Add call used for new records,
    /// after the same validation; only the callback differs.
    /// </summary>
    private void UpdateOnServer()
    {
        BeldeToData mobData = UpdateMobDataFromForm();

        // run validation
        string messageErr;
        if ( ! mobData.Validate(out messageErr))
        {
            BeldeToMainForm.Instance.ShowError("Error: " + messageErr, 5);
            return;
        }

        BeldeToMainForm.Instance.ShowMessage("Sending information to server...");

        BeldeToManager.Add(mobData, OnUpdateOnServerEnd);
    }

    /// <summary>
    /// Clears the progress message and shows an error for 5 seconds only if the call failed.
    /// </summary>
    private void OnUpdateOnServerEnd(bool res, string str)
    {
        BeldeToMainForm.Instance.ClearMessage();
        if (!res)
            BeldeToMainForm.Instance.ShowError("Error: " + str, 5);
    }

    /// <summary>
    /// Requests the record by the current id; OnReadFromServerEnd fills the form with the reply.
    /// </summary>
    private void ReadFromServer()
    {
        BeldeToManager.GetChallenge(Convert.ToInt32(challengeId), BeldeToLanguage.DEFAULT, true, OnReadFromServerEnd);
        BeldeToMainForm.Instance.ShowMessage("Reading information from server...");
    }

    /// <summary>
    /// Only a null record counts as not found, and res is not checked. That case clears the form,
    /// which sets challengeId to -1 and so hides the Read button.
    /// </summary>
    private void OnReadFromServerEnd(bool res, BeldeToData mobData)
    {
        BeldeToMainForm.Instance.ClearMessage();

        if (mobData == null)
        {
            BeldeToMainForm.Instance.ShowMessage("Challenge Not Found", 3);
            ClearForm();
        }
        else
        {
            UpdateFormFromMobData(mobData);
        }
    }

	// prepara el form para editar un challenge existente
	public void EditChallenge(int challengeId)
	{
        // ClearForm resets challengeId to -1, so the requested id must be assigned after it and
        // before the read.
        newChallenge = false;
        ClearForm();
        this.challengeId = challengeId;
        ReadFromServer();
	}

	// prepara el form para un challenge nuevo
    public void NewChallenge()
    {
        // Resets all fields; challengeId stays -1 until the add flow assigns one from the server
        // list.
        newChallenge = true;
        ClearForm();
    }

	// prepara el form para un challenge nuevo despues del ultimo challenge (mirando su fecha end date)
	// eg, crear challenge para despues del ultimo
    public void  NewChallengeAfterLast(List<BeldeToData> challenges, BeldeToData clone = null)
    {
        // When cloning, every field comes from the clone, except that the id, progress and state
        // go back to -1, 0 and OPEN. If a list is given, the start date and duration are then
        // replaced with the latest challenge's end date and duration, overriding the clone's.
        this.newChallenge = true;
        ClearForm();

        if (clone != null)
        {
            // usamos los parametros del clone
            UpdateFormFromMobData(clone);

            this.challengeId = -1;
            this.qualifCurrent = 0;
            this.state = BeldeToChallengeState.OPEN.ToString();
        }

        // buscamos el challege final
        if (challenges != null && challenges.Count > 0)
        {
            // A linear scan for the greatest EndDate; on a tie, the earlier entry in the list is
            // kept.
            BeldeToData lastChallenge = challenges[0];
            for (int i = 1; i < challenges.Count; ++i)
            {
                if (challenges[i].EndDate > lastChallenge.EndDate)
                    lastChallenge = challenges[i];
            }

            // Ending on 10/06 with a duration of 7 makes the new form start on 10/06 with a
            // duration of 7.
            this.startDate = DateUtil.ConvertToString(lastChallenge.EndDate);
            this.durationInDays = lastChallenge.ChallengeDurationInDays;
        }
	}
	
    /// <summary>
    /// Draws one sprite from a texture atlas. It does nothing unless both names are set and the
    /// skin, material, main texture and UV data all exist.
    /// </summary>
    private static void DrawGUI3DSkin(string iconGroup, string iconId, Rect rect)
    {
        if (!string.IsNullOrEmpty(iconGroup) && !string.IsNullOrEmpty(iconId))
        {
            GUI3DSkin skin = GUI3DGlobalParameters.Instance.GetSkin(iconGroup, iconId);
            if (skin != null)
            {
                Material material = GUI3DGlobalParameters.Instance.GetMaterial(skin.TextureName, false);
                Vector2[] uv = GUI3DGlobalParameters.Instance.GetUV(skin.TextureName);
                if (material != null && uv != null && material.mainTexture != null)
                {
                    Texture texture = material.mainTexture;

                    // uv[0] is taken as the pixel position and uv[1] as the pixel size; a size of
                    // zero on an axis means the full texture width or height.
                    Vector2 position = uv[0];
                    Vector2 size = uv[1];
                    if (size.x == 0f)
                        size.x = texture.width;
                    if (size.y == 0f)
                        size.y = texture.height;
                    // Converts pixel coordinates, with y measured from the top, into Unity's
                    // normalised texture coordinates, which start at the bottom, and adds a
                    // one-pixel offset. For a 512×512 texture, position (64,128) and size (32,32)
                    // give x = 65/512, y = (512 − 160 + 1)/512 = 353/512, and width and height of
                    // 0.0625.
                    Rect uvRect = new Rect(position.x / texture.width + 1f/texture.width, (texture.height - (position.y + size.y)) / texture.height + 1f/texture.height, size.x / texture.width, size.y / texture.height);

                    GUI.DrawTextureWithTexCoords(rect, texture, uvRect, false);
                }
            }
        }
    }

    // obtiene data de form
    private BeldeToData UpdateMobDataFromForm()
    {
        // Builds a new object on each call and assumes its Requirements and Mission are already
        // created. Enum names are resolved with fallbacks that partly differ from the ClearForm
        // defaults: NIGHTMARE for the track level, NONE for vehicle and weather, and CLOSED for
        // the state.
        BeldeToData mobData = new BeldeToData();

        mobData.ChallengeId = Convert.ToInt32(challengeId);
        mobData.QualifObjective = Convert.ToInt32(qualifObjective);
        mobData.QualifCurrent = Convert.ToInt32(qualifCurrent);
        // The startDate field is set from the date text field every frame, so this fallback to the
        // current time only covers a null value; empty text still goes to ConvertToInt32.
        if (startDate != null)
        {
           mobData.StartDate = DateUtil.ConvertToInt32(startDate);
        }
        else
        {
            mobData.StartDate = DateUtil.ConvertToInt32(DateTime.Now);
        }


        mobData.ChallengeDurationInDays = durationInDays;

        mobData.RewardType = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<BeldeToRewardType>(rewardType, BeldeToRewardType.NONE);
        mobData.RewardItemId = rewardItemId;
        mobData.RewardItemCount = rewardItemCount;

        mobData.DefTitle = title;
        mobData.DefSubtitle = subtitle;
        mobData.DefDescription = desc;

        mobData.IconGroup = iconGroup;
        mobData.IconId = iconId;

        mobData.Requirements.TrackType = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<BeldeToTrackType>(trackType, BeldeToTrackType.FLATLAND);
        mobData.Requirements.TrackLevel = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<BeldeToTrackLevel>(trackLevel, BeldeToTrackLevel.NIGHTMARE);

        // deaths
        mobData.Requirements.MaxDeaths = Convert.ToInt32(maxDeaths);

        // vehicle
        mobData.Requirements.Vehicle = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<BeldeToVehicleType>(Vehicle, BeldeToVehicleType.NONE);
        mobData.Requirements.VehicleShopItemId = VehicleShopItemId;

        // weather
        mobData.Requirements.WeatherId = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<BeldeToWeatherType>(WeatherId, BeldeToWeatherType.NONE);
        mobData.Requirements.WeatherLevel = Convert.ToInt32(WeatherLevel);

        // stats
        mobData.Requirements.MaxTime = Convert.ToInt32(MaxTime);
        mobData.Requirements.MaxDistance = Convert.ToInt32(MaxDistance);

        // powerups - bomb
        mobData.Requirements.BombType = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<BeldeToBombType>(BombType, BeldeToBombType.NONE);
        mobData.Requirements.BombDuration = Convert.ToInt32(BombDuration);

        // disables
        mobData.Requirements.DisablePenguin = DisablePenguin;
        mobData.Requirements.DisableBombPenguin = DisableBombPenguin;
        mobData.Requirements.DisableSpearEskimo = DisableSpearEskimo;
        mobData.Requirements.DisableNpcSingleEskimo = DisableNpcSingleEskimo;
        mobData.Requirements.DisableNpcDoubleEskimo = DisableNpcDoubleEskimo;
        mobData.Requirements.DisableNpcEskimoCarrier = DisableNpcEskimoCarrier;
        mobData.Requirements.DisableNpcEskimoBombs = DisableNpcEskimoBombs;
        mobData.Requirements.VehicleIndestructible = VehicleIndestructible;
        mobData.Requirements.DisableAllTraps = DisableAllTraps;

        // mission
        mobData.Mission.MissionType = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<global::MissionType>(MissionType, global::MissionType.None);
        mobData.Mission.MissionAmount = Convert.ToInt32(MissionAmount);
        mobData.Mission.MissionAmountProgress = Convert.ToInt32(MissionAmountProgress);
        mobData.Mission.MissionIconType = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<global::MissionIconType>(MissionIconType, global::MissionIconType.None);
        mobData.Mission.MissionSingleEvent = MissionSingleEvent;
        mobData.Mission.MissionSingleLife = MissionSingleLife;
        ActionCode missionAvatarState = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<ActionCode>(MissionAvatarState, ActionCode.NONE);
        // NONE is sent as an empty string; UpdateFormFromMobData turns an empty value back into
        // NONE.
        if (missionAvatarState != ActionCode.NONE)
        {
            mobData.Mission.MissionAvatarState = missionAvatarState.ToString();
        }
        else
        {
            mobData.Mission.MissionAvatarState = string.Empty;
        }
        mobData.Mission.MissionUsingVehicleId = MissionUsingVehicleId;
        mobData.Mission.MissionItemId = MissionItemId;
        mobData.Mission.MissionItemTag = MissionItemTag;
        mobData.Mission.MissionItemType = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<ItemType>(MissionItemType, ItemType.None);
        mobData.Mission.MissionNpcType = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<NpcType>(MissionNpcType, NpcType.None);
        mobData.Mission.MissionAdrenalineMultiplier = Convert.ToInt32(MissionAdrenalineMultiplier);

        mobData.State = BeldeToConfigUtils.GetClosestNonAmbiguousEnum<BeldeToChallengeState>(state, BeldeToChallengeState.CLOSED);

        return mobData;
    }

    // rellena el form
    private void UpdateFormFromMobData(BeldeToData mobData)
    {
        // The reverse of UpdateMobDataFromForm. Enums become their names through ToString, and
        // ShowDropDown normalises those names again when it draws them.
        challengeId = mobData.ChallengeId;
        qualifObjective = mobData.QualifObjective;
        qualifCurrent = mobData.QualifCurrent;
        
		// Turns the stored integer date back into the text the date field edits.
		startDate = DateUtil.ConvertToString(mobData.StartDate);
		durationInDays = mobData.ChallengeDurationInDays;

        rewardType = mobData.RewardType.ToString();
        rewardItemId = mobData.RewardItemId;
        rewardItemCount = mobData.RewardItemCount;

        title = mobData.DefTitle;
        subtitle = mobData.DefSubtitle;
        desc = mobData.DefDescription;

        iconGroup = mobData.IconGroup;
        iconId = mobData.IconId;

        // requirementes
        trackType = mobData.Requirements.TrackType.ToString();
        trackLevel = mobData.Requirements.TrackLevel.ToString();

        maxDeaths = mobData.Requirements.MaxDeaths;

        Vehicle = mobData.Requirements.Vehicle.ToString();
        VehicleShopItemId = mobData.Requirements.VehicleShopItemId;

        WeatherId = mobData.Requirements.WeatherId.ToString();
        WeatherLevel = mobData.Requirements.WeatherLevel;

        MaxTime = mobData.Requirements.MaxTime;
        MaxDistance = mobData.Requirements.MaxDistance;

        BombType = mobData.Requirements.BombType.ToString();
        BombDuration = mobData.Requirements.BombDuration;

        DisablePenguin = mobData.Requirements.DisablePenguin;
        DisableBombPenguin = mobData.Requirements.DisableBombPenguin;
        DisableSpearEskimo = mobData.Requirements.DisableSpearEskimo;
        DisableNpcSingleEskimo = mobData.Requirements.DisableNpcSingleEskimo;
        DisableNpcDoubleEskimo = mobData.Requirements.DisableNpcDoubleEskimo;
        DisableNpcEskimoCarrier = mobData.Requirements.DisableNpcEskimoCarrier;
        DisableNpcEskimoBombs = mobData.Requirements.DisableNpcEskimoBombs;
        DisableAllTraps = mobData.Requirements.DisableAllTraps;

        VehicleIndestructible = mobData.Requirements.VehicleIndestructible;

        MissionType = mobData.Mission.MissionType.ToString();
        MissionAmount = mobData.Mission.MissionAmount;
        MissionAmountProgress = mobData.Mission.MissionAmountProgress;
        MissionIconType = mobData.Mission.MissionIconType.ToString();
        MissionSingleEvent = mobData.Mission.MissionSingleEvent;
        MissionSingleLife = mobData.Mission.MissionSingleLife;
        MissionAvatarState = mobData.Mission.MissionAvatarState;
        // Finishes the round trip for the avatar state: an empty or null value from the server
        // shows as NONE in the dropdown.
        if (string.IsNullOrEmpty(MissionAvatarState))
        {
            MissionAvatarState = ActionCode.NONE.ToString();
        }
        MissionUsingVehicleId = mobData.Mission.MissionUsingVehicleId;
        MissionItemId = mobData.Mission.MissionItemId;
        MissionItemTag = mobData.Mission.MissionItemTag;
        MissionItemType = mobData.Mission.MissionItemType.ToString();
        MissionNpcType = mobData.Mission.MissionNpcType.ToString();
        MissionAdrenalineMultiplier = mobData.Mission.MissionAdrenalineMultiplier;
        
        state = mobData.State.ToString();
    }

    private void ClearForm()
    {
        // Restores the field initializers except challengeId, which becomes -1 here. The dropdown
        // and icon-picker state fields are not touched, so an open pop-up stays open.
        challengeId = -1;
        qualifObjective = 1000;
        qualifCurrent = 0;
        startDate = DateUtil.ConvertToString(DateTime.Now);
        durationInDays = 7;
        
        rewardType = BeldeToRewardType.NONE.ToString();
        rewardItemId = string.Empty;
        rewardItemCount = 1;

        title = string.Empty;
        subtitle = string.Empty;
        desc = string.Empty;

        trackType = BeldeToTrackType.FLATLAND.ToString();
        trackLevel = BeldeToTrackLevel.EASY.ToString();
        maxDeaths = 0;

        state = BeldeToChallengeState.OPEN.ToString();

        iconId = string.Empty;
        iconGroup = string.Empty;

        Vehicle = BeldeToVehicleType.NORMAL.ToString();
        VehicleShopItemId = string.Empty;

        WeatherId = BeldeToWeatherType.NORMAL.ToString();
        WeatherLevel = 0;

        MaxTime = 0;
        MaxDistance = 0;
        BombType = BeldeToBombType.NONE.ToString();
        BombDuration = 0;

        DisablePenguin = false;
        DisableBombPenguin = false;
        DisableSpearEskimo = false;
        DisableNpcSingleEskimo = false;
        DisableNpcDoubleEskimo = false;
        DisableNpcEskimoCarrier = false;
        DisableNpcEskimoBombs = false;
        DisableAllTraps = false;

        VehicleIndestructible = false;

        MissionType = global::MissionType.None.ToString();
        MissionAmount = 0;
        MissionAmountProgress = 0;
        MissionIconType = global::MissionIconType.None.ToString();
        MissionSingleEvent = false;
        MissionSingleLife = false;

        MissionAvatarState = ActionCode.NONE.ToString();
        MissionUsingVehicleId = string.Empty;
        MissionItemId = string.Empty;
        MissionItemTag = string.Empty;
        MissionItemType = global::ItemType.None.ToString();
        MissionNpcType = global::NpcType.None.ToString();
        MissionAdrenalineMultiplier = 0;
    }
}
