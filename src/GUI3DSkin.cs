/*
 * Reads and writes a plain-text description of GUI skins, where each GUI3DSkin holds a group, a
 * name, a type, a numeric id, a volatile flag and texture names for plain, rollover, pressed,
 * disabled, tab and checked looks. Save collects the skins by Group and writes one brace block per
 * group, with one nested block per skin that lists only its non-empty textures. LoadSkinFile reads
 * a file under Assets/Resources/GUI3D/ and passes its text to ParseText. ParseText splits that
 * text into tokens, walks them with a small state machine and rebuilds the skins. A file that
 * breaks the grammar yields null, with an error logged in most cases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One skin record with plain public fields, which Save and ParseText read and set directly;
/// nothing validates them until ParseText checks ids on load.
/// </summary>
public class GUI3DSkin
{
    /// <summary>
    /// ParseText overwrites this with the enclosing group's name, and Save uses it as the
    /// dictionary key that gathers skins into one block per group.
    /// </summary>
    public string Group = "Default";

    /// <summary>
    /// Stays -1 until ParseText reads the third token of the skin's header line.
    /// </summary>
    public int id = -1;

    /// <summary>
    /// Every texture name defaults to empty. Save omits empty names, and ParseText leaves a field
    /// empty when its block has no entry for it, so the empty default round-trips.
    /// </summary>
    public string StartSegmentTexName = String.Empty;

    public string TextureName = String.Empty;

    public string EndSegmentTexName = String.Empty;

    public string MiddleSegmentTexName = String.Empty;

    public string TopCornerSegmentTexName = String.Empty;

    public string TopSegmentTexName = String.Empty;

    public string SideSegmentTexName = String.Empty;

    public string BottomSegmentTexName = String.Empty;

    public string BottomCornerSegmentTexName = String.Empty;

    public string CenterTextureName = String.Empty;

    public string StartSegRollOverTexture = String.Empty;

    public string RollOverTexture = String.Empty;

    public string EndSegRollOverTexture = String.Empty;

    public string StartSegPressedTexture = String.Empty;

    public string PressedTexture = String.Empty;

    public string EndSegPressedTexture = String.Empty;

    public string StartSegDisabledTexture = String.Empty;

    public string DisabledTexture = String.Empty;

    public string EndSegDisabledTexture = String.Empty;

    public string TabActiveStartTexture = String.Empty;

    public string TabActiveCenterTexture = String.Empty;

    public string TabActiveEndTexture = String.Empty;

    /// <summary>
    /// This trio and the two below follow the same start, center and end pattern; Save and
    /// ParseText handle each one by its exact field name.
    /// </summary>
    public string UncheckedRollOverStartSegTexture = String.Empty;
    public string UncheckedRollOverTexture = String.Empty;
    public string UncheckedRollOverEndSegTexture = String.Empty;

    public string CheckedStartSegTexture = String.Empty;
    public string CheckedTexture = String.Empty;
    public string CheckedEndSegTexture = String.Empty;

    public string CheckedRollOverStartSegTexture = String.Empty;
    public string CheckedRollOverTexture = String.Empty;
    public string CheckedRollOverEndSegTexture = String.Empty;

    /// <summary>
    /// Written as the first token of a skin's header line and read back as the token that follows a
    /// group's '{' or a closed skin's '}'.
    /// </summary>
    public string SkinName;

    /// <summary>
    /// Second token of the header; ParseText stores whatever token follows the name without
    /// checking it.
    /// </summary>
    public string Type;

    /// <summary>
    /// Save writes this only when true, and a block without the entry loads as false, so both
    /// values round-trip.
    /// </summary>
    public bool IsVolatile;

    /// <summary>
    /// Each value names the kind of token ParseText expects next; Error is assigned just before a
    /// null return.
    /// </summary>
    private enum State
    {
        Group,
        Ident,
        Type,
        Id,
        Var,
        Str,
        Error
    };

    /// <summary>
    /// Builds the whole text in memory and then writes it in one go. Skins keep their input order
    /// inside each group's list. Ids are not checked for uniqueness here, though ParseText rejects
    /// duplicates. The path is used as given, while LoadSkinFile prefixes Assets/Resources/GUI3D/,
    /// so a file meant to be loaded back must be saved with that folder in its path.
    /// </summary>
    public static void Save(GUI3DSkin[] skins, string file)
    {
        string saveData = String.Empty;

        Dictionary<string, List<GUI3DSkin>> skinsOfGroups = new Dictionary<string, List<GUI3DSkin>>();

        // A group seen for the first time gets a new list, so skins scattered through the array
        // end up in the same block.
        foreach (GUI3DSkin skin in skins)
        {
            if (!skinsOfGroups.ContainsKey(skin.Group))
                skinsOfGroups[skin.Group] = new List<GUI3DSkin>();
            skinsOfGroups[skin.Group].Add(skin);
        }

        foreach (string group in skinsOfGroups.Keys)
        {
            saveData += group + "\n";
            saveData += "{\n";
            foreach (GUI3DSkin skin in skinsOfGroups[group])
            {
                // ParseText treats '=' and spaces as separators, so this line becomes three
                // tokens. For example, a skin named Ok of type Button with id 3 gives 'Ok',
                // 'Button', '3'.
                saveData += "\t" + skin.SkinName + " " + skin.Type + " = " + skin.id + "\n";
                saveData += "\t{\n";

                if (skin.IsVolatile)
                    saveData += "\t\tIsVolatile = \"" + skin.IsVolatile.ToString() + "\";\n";

                // Empty names are skipped because the loader already leaves an absent field at
                // String.Empty.
                if (skin.StartSegmentTexName != String.Empty)
                    saveData += "\t\tStartSegmentTexName = \"" + skin.StartSegmentTexName + "\";\n";

                if (skin.TextureName != String.Empty)
                    saveData += "\t\tTextureName = \"" + skin.TextureName + "\";\n";

                if (skin.EndSegmentTexName != String.Empty)
                    saveData += "\t\tEndSegmentTexName = \"" + skin.EndSegmentTexName + "\";\n";

                if (skin.MiddleSegmentTexName != String.Empty)
                    saveData += "\t\tMiddleSegmentTexName = \"" + skin.MiddleSegmentTexName + "\";\n";

                if (skin.TopCornerSegmentTexName != String.Empty)
                    saveData += "\t\tTopCornerSegmentTexName = \"" + skin.TopCornerSegmentTexName + "\";\n";

                if (skin.TopSegmentTexName != String.Empty)
                    saveData += "\t\tTopSegmentTexName = \"" + skin.TopSegmentTexName + "\";\n";

                if (skin.SideSegmentTexName != String.Empty)
                    saveData += "\t\tSideSegmentTexName = \"" + skin.SideSegmentTexName + "\";\n";

                if (skin.BottomSegmentTexName != String.Empty)
                    saveData += "\t\tBottomSegmentTexName = \"" + skin.BottomSegmentTexName + "\";\n";

                if (skin.BottomCornerSegmentTexName != String.Empty)
                    saveData += "\t\tBottomCornerSegmentTexName = \"" + skin.BottomCornerSegmentTexName + "\";\n";

                if (skin.CenterTextureName != String.Empty)
                    saveData += "\t\tCenterTextureName = \"" + skin.CenterTextureName + "\";\n";

                if (skin.StartSegPressedTexture != String.Empty)
                    saveData += "\t\tStartSegPressedTexture = \"" + skin.StartSegPressedTexture + "\";\n";

                if (skin.PressedTexture != String.Empty)
                    saveData += "\t\tPressedTexture = \"" + skin.PressedTexture + "\";\n";

                if (skin.EndSegPressedTexture != String.Empty)
                    saveData += "\t\tEndSegPressedTexture = \"" + skin.EndSegPressedTexture + "\";\n";

                if (skin.StartSegRollOverTexture != String.Empty)
                    saveData += "\t\tStartSegRollOverTexture = \"" + skin.StartSegRollOverTexture + "\";\n";

                if (skin.RollOverTexture != String.Empty)
                    saveData += "\t\tRollOverTexture = \"" + skin.RollOverTexture + "\";\n";

                if (skin.EndSegRollOverTexture != String.Empty)
                    saveData += "\t\tEndSegRollOverTexture = \"" + skin.EndSegRollOverTexture + "\";\n";

                if (skin.StartSegDisabledTexture != String.Empty)
                    saveData += "\t\tStartSegDisabledTexture = \"" + skin.StartSegDisabledTexture + "\";\n";

                if (skin.DisabledTexture != String.Empty)
                    saveData += "\t\tDisabledTexture = \"" + skin.DisabledTexture + "\";\n";

                if (skin.EndSegDisabledTexture != String.Empty)
                    saveData += "\t\tEndSegDisabledTexture = \"" + skin.EndSegDisabledTexture + "\";\n";

                if (skin.TabActiveStartTexture != String.Empty)
                    saveData += "\t\tTabActiveStartTexture = \"" + skin.TabActiveStartTexture + "\";\n";

                if (skin.TabActiveCenterTexture != String.Empty)
                    saveData += "\t\tTabActiveCenterTexture = \"" + skin.TabActiveCenterTexture + "\";\n";

                if (skin.TabActiveEndTexture != String.Empty)
                    saveData += "\t\tTabActiveEndTexture = \"" + skin.TabActiveEndTexture + "\";\n";

                if (skin.UncheckedRollOverStartSegTexture != String.Empty)
                    saveData += "\t\tUncheckedRollOverStartSegTexture = \"" + skin.UncheckedRollOverStartSegTexture + "\";\n";

                if (skin.UncheckedRollOverTexture != String.Empty)
                    saveData += "\t\tUncheckedRollOverTexture = \"" + skin.UncheckedRollOverTexture + "\";\n";

                if (skin.UncheckedRollOverEndSegTexture != String.Empty)
                    saveData += "\t\tUncheckedRollOverEndSegTexture = \"" + skin.UncheckedRollOverEndSegTexture + "\";\n";

                if (skin.CheckedStartSegTexture != String.Empty)
                    saveData += "\t\tCheckedStartSegTexture = \"" + skin.CheckedStartSegTexture + "\";\n";

                if (skin.CheckedTexture != String.Empty)
                    saveData += "\t\tCheckedTexture = \"" + skin.CheckedTexture + "\";\n";

                if (skin.CheckedEndSegTexture != String.Empty)
                    saveData += "\t\tCheckedEndSegTexture = \"" + skin.CheckedEndSegTexture + "\";\n";

                if (skin.CheckedRollOverStartSegTexture != String.Empty)
                    saveData += "\t\tCheckedRollOverStartSegTexture = \"" + skin.CheckedRollOverStartSegTexture + "\";\n";

                if (skin.CheckedRollOverTexture != String.Empty)
                    saveData += "\t\tCheckedRollOverTexture = \"" + skin.CheckedRollOverTexture + "\";\n";

                if (skin.CheckedRollOverEndSegTexture != String.Empty)
                    saveData += "\t\tCheckedRollOverEndSegTexture = \"" + skin.CheckedRollOverEndSegTexture + "\";\n";

                saveData += "\t}\n";
            }
            saveData += "}\n\n";
        }
        // The data is written to a temporary file first, which replaces the target only after the
        // write completes, so a write failure leaves the old contents in place. Write errors are
        // passed on to the caller.
        string tempFile = file + ".tmp";
        // FileMode.Create truncates any .tmp file left over from an earlier run.
        FileStream stream = new FileStream(@tempFile, FileMode.Create);
        StreamWriter fw = new StreamWriter(stream);

        try
        {
            // WriteLine adds one more newline after the trailing blank line, which ParseText drops
            // as an empty token.
            fw.WriteLine(saveData);
        }
        finally
        {
            // Closing the writer flushes its buffer into the stream, and this must finish before
            // the temp file is moved into place.
            fw.Close();
            stream.Close();
        }

        // File.Replace needs the target to exist and File.Move needs it to be absent, hence the
        // branch. The null argument means no backup of the old contents is kept.
        if (File.Exists(file))
            File.Replace(tempFile, file, null);
        else
            File.Move(tempFile, file);
    }

    /// <summary>
    /// Returns null when the file is absent. A read error inside ReadToEnd is swallowed and leaves
    /// the content empty, which ParseText turns into an empty array rather than null.
    /// </summary>
    public static GUI3DSkin[] LoadSkinFile(string file)
    {
        // The name is relative to this folder, and the folder path is resolved against the
        // process's current working directory.
        string assetFile = "Assets/Resources/GUI3D/" + file;

        if (!File.Exists(assetFile)) return null;

        string content = String.Empty;

        // Opening happens outside the try, so if the file vanished after the Exists check, the
        // exception reaches the caller.
        FileStream stream = new FileStream(@assetFile, FileMode.Open);
        StreamReader fr = new StreamReader(stream);

        try
        {
            content = fr.ReadToEnd();
        }
        catch
        {
        }
        finally
        {
            // The reader is closed before its underlying stream.
            fr.Close();
            stream.Close();
        }

        return GUI3DSkin.ParseText(content);
    }

    /// <summary>
    /// Walks this grammar: group name, '{', then zero or more skins, then '}'. Each skin is name,
    /// type, id, '{', then name/value/';' triples, then '}'. Returns every completed skin, or null
    /// at the first error. If the tokens run out exactly when the loop checks its bound, the loop
    /// stops and returns what it has, and a skin whose closing '}' never came is left out.
    /// </summary>
    public static GUI3DSkin[] ParseText(string text)
    {
        List<GUI3DSkin> skins = new List<GUI3DSkin>();

        // Quotes and '=' vanish as separators. For example, TextureName = "btn"; yields
        // 'TextureName', 'btn', ';', and an empty input yields no tokens and an empty result.
        string[] pieces = text.Split(new char[] { '\n', '\r', '=', '"', '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);

        // Parsing starts here, so the first token of any file is taken as a group name.
        State state = State.Group;

        // The skin being filled: it is created in Ident and added to the list only when its
        // closing '}' is read in Var.
        GUI3DSkin skin = null;
        string var = String.Empty;
        string str = String.Empty;
        string group = String.Empty;

        try
        {
        // No increment here, because each state advances i by the one or two tokens it consumes.
        for (int i = 0; i < pieces.Length; )
        {
            string piece = String.Empty;

            switch (state)
            {
                case State.Group:
                    {
                        // Any token is accepted as a group name, including one used by an earlier
                        // block, so the same group may appear in several blocks.
                        piece = pieces[i++];

                        state = State.Ident;

                        group = piece;

                        piece = pieces[i++];

                        if (piece != "{")
                        {
                            state = State.Error;

                            Debug.LogError("Missing '{' in skins.txt...");
                            return null;
                        }
                    }
                    break;
                case State.Ident:
                    {
                        piece = pieces[i++];

                        // A '}' here closes the group, so the next token must start a new group.
                        if (piece == "}")
                        {
                            state = State.Group;
                        }
                        else
                        {
                            // A fresh skin has every texture empty and IsVolatile false, so only
                            // fields listed in its block differ from these defaults.
                            skin = new GUI3DSkin();
                            skin.Group = group;
                            skin.SkinName = piece;
                            state = State.Type;
                        }
                    }
                    break;
                case State.Type:
                    {
                        piece = pieces[i++];
                        skin.Type = piece;
                        state = State.Id;
                    }
                    break;
                case State.Id:
                    {
                        piece = pieces[i++];
                        // Only digit characters pass, so a sign such as '-' or a letter rejects
                        // the file.
                        if (!IsNumeric(piece))
                        {
                            Debug.LogError("Missing id number in skins.txt... " + piece);
                            return null;
                        }
                        // IsNumeric allows any number of digits, so an id beyond int range makes
                        // int.Parse throw OverflowException, which none of the catches below
                        // handles and which reaches the caller.
                        skin.id = int.Parse(piece);
                        // Only skins whose blocks are already closed are in the list, across all
                        // groups, so ids must be unique across the whole file.
                        if (IsAlreadyUsed(skins, skin.id))
                        {
                            Debug.LogError("Id number " + skin.id + " is already used in skins.txt...");
                            return null;
                        }

                        // The Id state also consumes the '{' that opens the skin's block.
                        piece = pieces[i++];

                        if (piece != "{")
                        {
                            state = State.Error;

                            Debug.LogError("Missing '{' in skins.txt...");
                            return null;

                        }


                    }
                    // Reached only when every check above passed, since each failure returns.
                    state = State.Var;
                    break;
                case State.Var:
                    {
                        // Either a field name or a '}' that closes the skin; a skin with an empty
                        // block is still added with just its header data.
                        var = pieces[i++];
                        if (var == "}")
                        {
                            // This is the only place a skin joins the list, so IsAlreadyUsed sees
                            // it only from here on.
                            skins.Add(skin);
                            state = State.Ident;
                        }
                        else
                        {
                            state = State.Str;
                        }
                    }
                    break;
                case State.Str:
                    {
                        // When the quoted value is empty, as in CheckedTexture = "";, the split
                        // leaves no value token, the ';' lands here, and the field keeps its
                        // default.
                        str = pieces[i++];

                        if (str == ";")
                        {
                            state = State.Var;
                        }
                        else
                        {
                            // Matching is exact and case-sensitive. A name given twice in one
                            // block is assigned twice, so the later value wins.
                            switch (var)
                            {
                                case "IsVolatile":
                                    {
                                        // Convert.ToBoolean accepts "True" or "False" in any case,
                                        // which matches what Save writes. Any other text rejects
                                        // the file.
                                        skin.IsVolatile = Convert.ToBoolean(str);
                                    }
                                    break;
                                case "StartSegmentTexName":
                                    {
                                        skin.StartSegmentTexName = str;
                                    }
                                    break;
                                case "TextureName":
                                    {
                                        skin.TextureName = str;
                                    }
                                    break;
                                case "EndSegmentTexName":
                                    {
                                        skin.EndSegmentTexName = str;
                                    }
                                    break;
                                case "TopCornerSegmentTexName":
                                    {
                                        skin.TopCornerSegmentTexName = str;
                                    }
                                    break;
                                case "TopSegmentTexName":
                                    {
                                        skin.TopSegmentTexName = str;
                                    }
                                    break;
                                case "SideSegmentTexName":
                                    {
                                        skin.SideSegmentTexName = str;
                                    }
                                    break;
                                case "BottomSegmentTexName":
                                    {
                                        skin.BottomSegmentTexName = str;
                                    }
                                    break;
                                case "BottomCornerSegmentTexName":
                                    {
                                        skin.BottomCornerSegmentTexName = str;
                                    }
                                    break;
                                case "CenterTextureName":
                                    {
                                        skin.CenterTextureName = str;
                                    }
                                    break;
                                case "StartSegRollOverTexture":
                                    {
                                        skin.StartSegRollOverTexture = str;
                                    }
                                    break;
                                case "RollOverTexture":
                                    {
                                        skin.RollOverTexture = str;
                                    }
                                    break;
                                case "EndSegRollOverTexture":
                                    {
                                        skin.EndSegRollOverTexture = str;
                                    }
                                    break;
                                case "StartSegPressedTexture":
                                    {
                                        skin.StartSegPressedTexture = str;
                                    }
                                    break;
                                case "PressedTexture":
                                    {
                                        skin.PressedTexture = str;
                                    }
                                    break;
                                case "EndSegPressedTexture":
                                    {
                                        skin.EndSegPressedTexture = str;
                                    }
                                    break;
                                case "StartSegDisabledTexture":
                                    {
                                        skin.StartSegDisabledTexture = str;
                                    }
                                    break;
                                case "DisabledTexture":
                                    {
                                        skin.DisabledTexture = str;
                                    }
                                    break;
                                case "EndSegDisabledTexture":
                                    {
                                        skin.EndSegDisabledTexture = str;
                                    }
                                    break;
                                case "TabActiveStartTexture":
                                    {
                                        skin.TabActiveStartTexture = str;
                                    }
                                    break;
                                case "TabActiveCenterTexture":
                                    {
                                        skin.TabActiveCenterTexture = str;
                                    }
                                    break;
                                case "TabActiveEndTexture":
                                    {
                                        skin.TabActiveEndTexture = str;
                                    }
                                    break;
                                case "MiddleSegmentTexName":
                                    {
                                        skin.MiddleSegmentTexName = str;
                                    }
                                    break;
                                case "UncheckedRollOverStartSegTexture":
                                    {
                                        skin.UncheckedRollOverStartSegTexture = str;
                                    }
                                    break;
                                case "UncheckedRollOverTexture":
                                    {
                                        skin.UncheckedRollOverTexture = str;
                                    }
                                    break;
                                case "UncheckedRollOverEndSegTexture":
                                    {
                                        skin.UncheckedRollOverEndSegTexture = str;
                                    }
                                    break;
                                case "CheckedStartSegTexture":
                                    {
                                        skin.CheckedStartSegTexture = str;
                                    }
                                    break;
                                case "CheckedTexture":
                                    {
                                        skin.CheckedTexture = str;
                                    }
                                    break;
                                case "CheckedEndSegTexture":
                                    {
                                        skin.CheckedEndSegTexture = str;
                                    }
                                    break;
                                case "CheckedRollOverStartSegTexture":
                                    {
                                        skin.CheckedRollOverStartSegTexture = str;
                                    }
                                    break;
                                case "CheckedRollOverTexture":
                                    {
                                        skin.CheckedRollOverTexture = str;
                                    }
                                    break;
                                case "CheckedRollOverEndSegTexture":
                                    {
                                        skin.CheckedRollOverEndSegTexture = str;
                                    }
                                    break;
                                default:
                                    {
                                        // An unknown field name rejects the whole file, and unlike
                                        // the other failures it logs nothing.
                                        state = State.Error;
                                        return null;
                                    }
                            }

                            // The value must be a single token followed by ';', so a value
                            // containing a space splits into two tokens and fails here.
                            piece = pieces[i++];

                            if (piece != ";")
                            {
                                state = State.Error;

                                Debug.LogError("Missing ';' in skins.txt...");
                                return null;

                            }

                            state = State.Var;
                        }
                    }
                    if (state != State.Error)
                    {
                        state = State.Var;
                    }
                    else
                    {
                        return null;
                    }
                    break;
            }
            if (state == State.Error)
            {
                return null;
            }
        }

        }
        catch (IndexOutOfRangeException)
        {
            // Any state that reads past the last token lands here, for example a file that ends
            // right after a skin's id, before its '{'.
            Debug.LogError("Unexpected end of skins.txt...");
            return null;
        }
        catch (FormatException)
        {
            Debug.LogError("Bad IsVolatile value in skins.txt...");
            return null;
        }

        // The array keeps file order: groups as they appear, and skins in order within each group.
        return skins.ToArray();
    }

    /// <summary>
    /// True when every character passes Char.IsNumber. An empty string would pass, but ParseText
    /// never passes one because empty tokens are removed.
    /// </summary>
    private static bool IsNumeric(string id)
    {
        for (int i = 0; i < id.Length; i++)
        {
            if (!Char.IsNumber(id[i])) return false;
        }

        return true;
    }

    /// <summary>
    /// Linear scan of the skins added so far, so loading n skins costs on the order of n squared
    /// comparisons.
    /// </summary>
    private static bool IsAlreadyUsed(List<GUI3DSkin> skins, int id)
    {
        foreach (GUI3DSkin skin in skins)
        {
            if (skin.id == id) return true;
        }

        return false;
    }
}
