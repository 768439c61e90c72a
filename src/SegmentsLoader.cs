/*
 * Loads segment definitions stored as text assets under Segments/group/subgroup in Resources,
 * deserializes them into Segment objects and sorts them by file name. GetGroup caches each loaded
 * array by group and subgroup. GetSegment loads the group again on every call and searches it by
 * id.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentsLoader {
    #region groups
    /// <summary>
    /// Group and subgroup names form the folder path under Segments.
    /// </summary>
    public const string GROUP_EASY = "1-Easy";
    public const string GROUP_NORMAL = "2-Normal";
    public const string GROUP_HARD = "3-Hard";
    public const string GROUP_NIGHTMARE = "4-Nightmare";
    public const string GROUP_REST = "90-Rest";

    public const string SUBGROUP_FROZEN_LANE = "Flat";
    public const string SUBGROUP_ICY_CAVES = "Cave";
    public const string SUBGROUP_DANGER_CLIFFS = "Cliff";

    public const string GROUP_TREASURE = "Treasure";
    public const string SUBGROUP_START = "Start";
    public const string SUBGROUP_MIDDLE = "Middle";
    public const string SUBGROUP_CURVE = "Curve";
    public const string SUBGROUP_END = "End";

    public const string GROUP_TUTORIAL = "Tutorial";
    public const string GROUP_INTRO = "Introduction";
    public const string GROUP_VERSUS_TRACK = "VersusTrack";
    #endregion

    private static Dictionary<string, Segment[]> cache = new Dictionary<string, Segment[]>();

    public static Segment[] GetGroup(string groupId, string subGroupId) {
        Segment[] result = null;
        // Later calls with the same pair return the same array instance, so all callers share
        // those Segment objects.
        var key = groupId + subGroupId;
        if (!cache.TryGetValue(key, out result)) {
            result = LoadGroup(groupId, subGroupId);
            cache[key] = result;
        }
        return result;
    }

    public static Segment GetSegment(string groupId, string subGroupId, string id) {
        // Bypasses the cache, so each call deserializes new Segment objects and returns null when
        // no id matches.
        var result = LoadGroup(groupId, subGroupId);
        var len = result.Length;
        for (var i = 0; i < len; ++i) {
            if (result[i].id == id) {
                return result[i];
            }
        }
        return null;
    }

    private static Segment[] LoadGroup(string groupId, string subGroupId) {
        Segment[] result = null;
        Object[] files;
        // A null or empty subgroup loads from the group folder itself.
        if (!string.IsNullOrEmpty(subGroupId)) {
            files = Resources.LoadAll("Segments/" + groupId + "/" + subGroupId, typeof(TextAsset));
        } else {
            files = Resources.LoadAll("Segments/" + groupId, typeof(TextAsset));
        }
        // Case-insensitive, culture-invariant name order fixes the segment order, for example "a2"
        // before "B1".
        System.Array.Sort(files, SortByName);
        result = new Segment[files.Length];
        var fileLength = files.Length;
        for (var i = 0; i < fileLength; ++i) {
            result[i] = (Segment)DataSerializer.Deserialize((files[i] as TextAsset).bytes, SegmentFactory.Instance);
            // id is not among the serialized fields, so it is taken from the asset name.
            result[i].id = files[i].name;
        }

        // Assets are unloaded only after every one has been deserialized.
        for (var i = 0; i < files.Length; ++i) {
            Resources.UnloadAsset(files[i]);
        }
        return result;
    }

    private static int SortByName(Object textAsset1, Object textAsset2) {
        return string.Compare(textAsset1.name, textAsset2.name, System.StringComparison.InvariantCultureIgnoreCase);
    }
}
