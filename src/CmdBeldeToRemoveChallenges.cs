/*
 * Sends a request to remove a set of challenges and reports the result through a callback.
 * RemoveChallenges starts the WWW request and sets the static state; after that, Update has to be
 * called repeatedly. On each call, Update checks whether the request is done, extracts the text
 * between [res] and [/res] or between [err] and [/err], or fails once the time it has accumulated
 * exceeds the configured timeout. All state is static, so calling RemoveChallenges again before
 * the first request finishes replaces both the request and the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmdBeldeToRemoveChallenges
{
  private static WWW www;
  private static bool waiting;
  private const string RES_BEGIN = "[res]";
  private const string RES_END = "[/res]";
  private static float accumTime;
  private static BlackLordRes beRes;
  private static float lastTime;

  /// <summary>
  /// challengeIds must hold at least one id, because its last element is read by index. For
  /// example, ids 1, 2, 3 are sent as "[ 1, 2, 3]".
  /// </summary>
  public static void RemoveChallenges(List<int> challengeIds, string token, BlackLordRes cbfn)
  {
    CmdBeldeToRemoveChallenges.beRes = cbfn;
    string str = "[ ";
    for (int index = 0; index < challengeIds.Count - 1; ++index)
      str = str + challengeIds[index] + ", ";
    string json = str + challengeIds[challengeIds.Count - 1] + "]";
    Debug.Log(string.Format("json: {0}", json));
    string encodedJson = StringUtil.EncodeTo64(json);
    // The payload is token.base64(json), followed by a dot and a base64 hash of exactly that text.
    string hashedToken = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}", token, encodedJson)));
    string data = string.Format("{0}.{1}.{2}", token, encodedJson, hashedToken);
    WWWForm form = new WWWForm();
    form.AddField("op", "fmr");
    form.AddField("dt", data);
    CmdBeldeToRemoveChallenges.www = new WWW(BlackLordInfo.Instance.GetURL(), form);
    CmdBeldeToRemoveChallenges.waiting = true;
    CmdBeldeToRemoveChallenges.accumTime = 0.0f;
    CmdBeldeToRemoveChallenges.lastTime = Time.realtimeSinceStartup;
  }

  public static void Update()
  {
    if (!CmdBeldeToRemoveChallenges.waiting)
      return;
    // Real time elapsed since the previous Update; it is added to accumTime only while the request
    // is still pending.
    float timePassedInSeconds = Time.realtimeSinceStartup - CmdBeldeToRemoveChallenges.lastTime;
    CmdBeldeToRemoveChallenges.lastTime = Time.realtimeSinceStartup;
    if (CmdBeldeToRemoveChallenges.www.isDone)
    {
      CmdBeldeToRemoveChallenges.waiting = false;
      if (CmdBeldeToRemoveChallenges.www.error == null)
      {
        string resultString = StringUtil.ASCIIGetString(CmdBeldeToRemoveChallenges.www.bytes);
        if (resultString != null)
        {
          int resIndex = resultString.IndexOf(RES_BEGIN);
          if (resIndex != -1)
          {
            // Length is the closing tag's index minus the start, minus the closing tag's length,
            // plus one. Because "[res]" is one character shorter than "[/res]", this equals the
            // text between the tags. For "[res]ok[/res]": the closing index is 7, so the length is
            // 7-0-6+1 = 2 starting at index 5, which gives "ok".
            string response = resultString.Substring(resIndex + RES_BEGIN.Length, resultString.IndexOf(RES_END) - resIndex - RES_END.Length + 1);
            CmdBeldeToRemoveChallenges.beRes(true, response);
          }
          else
          {
            int errIndex = resultString.IndexOf("[err]");
            if (errIndex != -1)
            {
              // Same length arithmetic, applied to the [err] and [/err] tags.
              string error = resultString.Substring(errIndex + "[err]".Length, resultString.IndexOf("[/err]") - errIndex - "[/err]".Length + 1);
              if (BlackLordInfo.Instance.showDebugMessages)
                Debug.Log(string.Format("CmdBeldeToRemoveChallenges. Response: {0}", error));
              CmdBeldeToRemoveChallenges.beRes(false, error);
            }
            else
            {
              if (BlackLordInfo.Instance.showDebugMessages)
                Debug.Log(string.Format("CmdBeldeToRemoveChallenges. Error parsing the response from server. Response: {0}", resultString));
              CmdBeldeToRemoveChallenges.beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resultString, CmdBeldeToRemoveChallenges.www.error));
            }
          }
        }
        else
        {
          if (BlackLordInfo.Instance.showDebugMessages)
            Debug.Log(string.Format("CmdBeldeToRemoveChallenges. Server Response: null"));
          CmdBeldeToRemoveChallenges.beRes(false, "The response was null");
        }
      }
      else
      {
        if (BlackLordInfo.Instance.showDebugMessages)
          Debug.Log(string.Format("CmdBeldeToRemoveChallenges. Error parsing the response from server. Error: {0}", CmdBeldeToRemoveChallenges.www.error));
        CmdBeldeToRemoveChallenges.beRes(false, CmdBeldeToRemoveChallenges.www.error);
      }
    }
    else
    {
      CmdBeldeToRemoveChallenges.accumTime += timePassedInSeconds;
      if (CmdBeldeToRemoveChallenges.accumTime <= BlackLordInfo.Instance.timeout)
        return;
      if (BlackLordInfo.Instance.showDebugMessages)
        Debug.Log("CmdBeldeToRemoveChallenges. Command timeout");
      CmdBeldeToRemoveChallenges.waiting = false;
      CmdBeldeToRemoveChallenges.beRes(false, CmdBeldeToRemoveChallenges.www.error);
    }
  }
}
