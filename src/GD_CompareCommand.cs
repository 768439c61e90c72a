/*
 * Compares a server save table with a local one and reports the outcome through a bool callback.
 * Before comparing, it overwrites the server table's Highscore, HighscoreSent and Percent entries
 * with the current game data values, so those three never cause a mismatch from the server side.
 * The two CheckEquals overloads call each other to walk nested tables and lists, and compare leaf
 * values by their text.
 */
using UnityEngine;
using System;
using System.Collections;

public class GD_CompareCommand : GD_Command<GameData> {

    private Action<bool> OnResult;
    private object local;
    private object server;

    public GD_CompareCommand(GameData gd, object local, object server, Action<bool> onResult) : base(gd) {
            this.OnResult = onResult;
        this.local = local;
        this.server = server;
        }

    protected override void OnExecute(GameData gd) {
        if (server != null && local != null) {
            // Hashtable is a reference type, so writing through serverTable also changes the
            // caller's server object; if server or local is not a Hashtable, a cast here or in the
            // comparison throws and no callback runs.
            Hashtable serverTable = (Hashtable)server;
            serverTable["Highscore"] = gd.GetHighscore();
            serverTable["HighscoreSent"] = gd.HighscoreSent;
            serverTable["Percent"] = gd.Percent;
            server = serverTable;

            if (CheckEquals((Hashtable)server, (Hashtable)local)) {
                if (OnResult != null)
                    OnResult(true);
            } else {
                if (OnResult != null)
                    OnResult(false);
            }
        } else {
                // A null on either side counts as a mismatch.
                if (OnResult != null)
                    OnResult(false);
            }
    }


    /// <summary>
    /// Tables match when they hold the same number of entries and each key on each side is present
    /// in the other with an equal value. Keys must be strings, because each foreach casts every key
    /// and throws on any other type.
    /// </summary>
    private bool CheckEquals(Hashtable server, Hashtable local) {
        if (server.Keys.Count != local.Keys.Count || server.Values.Count != local.Values.Count)
            return false;
        foreach (string key in server.Keys) {
            if (local.ContainsKey(key)) {
                if (local[key] is ArrayList) {
                    if (!(server[key] is ArrayList) || !CheckEquals(server[key] as ArrayList, local[key] as ArrayList))
                        return false;
                } else if (local[key] is Hashtable) {
                    if (!(server[key] is Hashtable) || !CheckEquals(server[key] as Hashtable, local[key] as Hashtable))
                        return false;
                } else {
                    // Leaves compare by text, so an int 5 and a long 5 both become "5" and match,
                    // and two nulls match while a null and an empty string do not.
                    if (AsText(local[key]) != AsText(server[key])) {
                        return false;
                    }
                }
            } else
                return false;
        }

        foreach (string key in local.Keys) {
            if (server.ContainsKey(key)) {
                if (server[key] is ArrayList) {
                    if (!CheckEquals(server[key] as ArrayList, local[key] as ArrayList))
                        return false;
                } else if (server[key] is Hashtable) {
                    if (!CheckEquals(server[key] as Hashtable, local[key] as Hashtable))
                        return false;
                } else {
                    if (AsText(server[key]) != AsText(local[key]))
                        return false;
                    }
            } else
                return false;
            }
        return true;
        }

    /// <summary>
    /// Lists match only element by element in order, so [1, 2] and [2, 1] differ although they hold
    /// the same values.
    /// </summary>
    private bool CheckEquals(ArrayList server, ArrayList local) {
        if (server.Count != local.Count)
            return false;
        for (int i = 0; i < server.Count; i++) {
            object objServer = server[i];
            object objLocal = local[i];
            if (objServer is Hashtable) {
                if (!(objLocal is Hashtable) || !CheckEquals(objServer as Hashtable, objLocal as Hashtable))
                    return false;
            } else if (objServer is ArrayList) {
                if (!(objLocal is ArrayList) || !CheckEquals(objServer as ArrayList, objLocal as ArrayList))
                    return false;
            } else if (AsText(objServer) != AsText(objLocal))
                return false;
    }
        return true;
    }

    private static string AsText(object value) {
        return value == null ? null : value.ToString();
    }
}
