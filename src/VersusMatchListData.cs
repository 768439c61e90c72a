/*
 * Holds one player's versus matches in three lists (sent, received and finished) plus the server
 * Version they came from, and converts them to and from JSON through MiniJSON. FromJson builds a
 * fresh list from a server answer. Merge then folds that list into the cached instance, keeping
 * local objects where ids match and copying only selected fields. The query methods filter
 * received matches by finished, expired, valid and described state, to decide what still needs a
 * description or a reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class VersusMatchListData
{
    /// <summary>
    /// Used for a new list and when the server JSON has no Version.
    /// </summary>
    public const int DEFAULT_VERSION = -1;

    public string PlayerId = string.Empty;
    public int Version = DEFAULT_VERSION;
    public List<VersusMatchData> SentMatches = new List<VersusMatchData>();
    public List<VersusMatchData> ReceivedMatches = new List<VersusMatchData>();
    public List<VersusMatchData> FinishedMatches = new List<VersusMatchData>();

    /// <summary>
    /// Removes every entry with this id from all three lists, duplicates included.
    /// </summary>
    public void RemoveMatchWithId(string matchId)
    {
        SentMatches.RemoveAll(x => x.MatchId == matchId);
        ReceivedMatches.RemoveAll(x => x.MatchId == matchId);
        FinishedMatches.RemoveAll(x => x.MatchId == matchId);
    }

    public string[] GetReceivedAndNotFinishedMatchesIdsWithoutDescription()
    {
        // Pending received matches still lacking a description; the manager requests descriptions
        // for exactly these ids, and an empty array means there is nothing to fetch.
        List<VersusMatchData> matches = ReceivedMatches.FindAll(x => !x.IsFinished() && !x.Expired && !x.HasDescription() && x.IsValid());
        string[] matchesIds = new string[matches.Count];

        for (int i = 0; i < matches.Count; i++)
        {
            matchesIds[i] = matches[i].MatchId;
        }

        return matchesIds;
    }

    public VersusMatchData[] GetReceivedAndNotFinishedMatchesWithDescription()
    {
        // Same filter with a description present; a match moves here from the previous set once
        // UpdateReceivedMatchDescription fills it.
        return ReceivedMatches.FindAll(x => !x.IsFinished() && !x.Expired && x.HasDescription() && x.IsValid()).ToArray();
    }

    public bool IsThereAnyPendingMatchToReply()
    {
        // True exactly when GetReceivedAndNotFinishedMatchesWithDescription would return a
        // non-empty array.
        return ReceivedMatches.Exists(x => !x.IsFinished() && !x.Expired && x.HasDescription() && x.IsValid());
    }

    public string[] GetMatchesIds()
    {
        // Sized to the three counts and filled in sent, received, finished order; an id held in
        // two lists appears twice.
        string[] matchesIds = new string[SentMatches.Count + ReceivedMatches.Count + FinishedMatches.Count];
        int position = 0;

        for (int i = 0; i < SentMatches.Count; i++)
        {
            matchesIds[position++] = SentMatches[i].MatchId;
        }

        for (int i = 0; i < ReceivedMatches.Count; i++)
        {
            matchesIds[position++] = ReceivedMatches[i].MatchId;
        }

        for (int i = 0; i < FinishedMatches.Count; i++)
        {
            matchesIds[position++] = FinishedMatches[i].MatchId;
        }

        return matchesIds;
    }

    public VersusMatchData[] GetReceivedAndFinishedMatches()
    {
        // Received matches the player has finished, whatever their expiry or validity;
        // VersusMatchReplyRetrier sends replies for these.
        var matches = new List<VersusMatchData>();

        foreach (VersusMatchData matchData in ReceivedMatches)
        {
            if (matchData.IsFinished())
            {
                matches.Add(matchData);
            }
        }

        return matches.ToArray();
    }

    public static VersusMatchListData FromJson(string json)
    {
        // The root must be a JSON object, or the cast throws. Missing arrays become empty lists, a
        // missing PlayerId becomes empty and a missing Version becomes DEFAULT_VERSION.
        Hashtable hashtable = (Hashtable)MiniJSON.jsonDecode(json);

        ArrayList senderMatches = MiniJSONUtils.GetArrayList(hashtable, "SentMatches", new ArrayList());
        ArrayList receiverMatches = MiniJSONUtils.GetArrayList(hashtable, "ReceivedMatches", new ArrayList());
        ArrayList finishedMatches = MiniJSONUtils.GetArrayList(hashtable, "FinishedMatches", new ArrayList());

        VersusMatchListData matchesList = new VersusMatchListData
        {
            PlayerId = MiniJSONUtils.GetString(hashtable, "PlayerId", string.Empty),
            Version = MiniJSONUtils.GetInt32(hashtable, "Version", DEFAULT_VERSION),
            SentMatches = ConvertArrayListToVersusMatchDataArray(senderMatches),
            ReceivedMatches = ConvertArrayListToVersusMatchDataArray(receiverMatches),
            FinishedMatches = ConvertArrayListToVersusMatchDataArray(finishedMatches)
        };

        return matchesList;
    }

    public void Merge(VersusMatchListData newMatchList)
    {
        // The server's PlayerId and Version replace the local ones; the manager sends this Version
        // with the next list request and compares this PlayerId with the signed-in player.
        PlayerId = newMatchList.PlayerId;
        Version = newMatchList.Version;

        // Sent matches keep the local sender side and take the receiver's progress from the
        // server. Received matches take the sender side, and its description only when the server
        // copy carries one, so an earlier description survives a list without descriptions.
        // Finished matches only follow membership.
        AddOrMergeMatches(SentMatches, newMatchList.SentMatches, false, true);
        AddOrMergeMatches(ReceivedMatches, newMatchList.ReceivedMatches, true, false);
        AddOrMergeMatches(FinishedMatches, newMatchList.FinishedMatches, false, false);

        // Finished wins over sent: local Sent [A,B] with server Sent [B,C] and Finished [C] leaves
        // Sent as [B] after this loop.
        foreach (VersusMatchData finishedMatch in FinishedMatches)
        {
            SentMatches.RemoveAll(x => x.MatchId == finishedMatch.MatchId);
        }
    }

    private static void AddOrMergeMatches(List<VersusMatchData> matches, List<VersusMatchData> newMatches, bool mergeSender, bool mergeReceiver)
    {
        // Local entries whose id the server no longer lists are dropped first, so the result has
        // the server's membership.
        matches.RemoveAll(x => !newMatches.Exists(y => y.MatchId == x.MatchId));

        foreach (VersusMatchData newMatch in newMatches)
        {
            // A match by id keeps the local object, and fields the merge does not copy stay as
            // they are.
            VersusMatchData match = matches.Find(x => x.MatchId == newMatch.MatchId);

            if (match != null)
            {
                if (mergeSender)
                {
                    match.VersusId = newMatch.VersusId;
                    match.SenderId = newMatch.SenderId;
                    match.SenderRetries = newMatch.SenderRetries;
                    match.SenderEndTimeMs = newMatch.SenderEndTimeMs;

                    if (newMatch.HasDescription())
                    {
                        match.SenderPathBase64 = newMatch.SenderPathBase64;
                        match.SenderDescriptionBase64 = newMatch.SenderDescriptionBase64;
                        match.Seed = newMatch.Seed;
                    }
                }

                if (mergeReceiver)
                {
                    match.ReceiverId = newMatch.ReceiverId;
                    match.ReceiverEndTimeMs = newMatch.ReceiverEndTimeMs;
                    match.ReceiverRetries = newMatch.ReceiverRetries;
                }
            }
            else
            {
                // New ids are appended as the server object itself.
                matches.Add(newMatch);
            }
        }
    }

    public string ToJson()
    {
        // Uses the same keys as FromJson, so its output can be read back by it.
        Hashtable hashtable = new Hashtable();
        hashtable["PlayerId"] = PlayerId;
        hashtable["Version"] = Version;
        hashtable["SentMatches"] = ConvertVersusMatchDataArrayToArrayList(SentMatches);
        hashtable["ReceivedMatches"] = ConvertVersusMatchDataArrayToArrayList(ReceivedMatches);
        hashtable["FinishedMatches"] = ConvertVersusMatchDataArrayToArrayList(FinishedMatches);

        return MiniJSON.jsonEncode(hashtable);
    }

    private static List<VersusMatchData> ConvertArrayListToVersusMatchDataArray(ArrayList arrayList)
    {
        var array = new List<VersusMatchData>(arrayList.Count);

        for (int i = 0; i < arrayList.Count; i++)
        {
            // Each element must be a JSON object, or the cast throws.
            array.Add(new VersusMatchData((Hashtable)arrayList[i]));
        }

        return array;
    }

    private static ArrayList ConvertVersusMatchDataArrayToArrayList(List<VersusMatchData> array)
    {
        ArrayList arrayList = new ArrayList();

        for (int i = 0; i < array.Count; i++)
        {
            arrayList.Add(array[i].Serialize());
        }

        return arrayList;
    }

}
