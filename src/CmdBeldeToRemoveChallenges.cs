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

  public static void RemoveChallenges(List<int> challengeIds, string token, BlackLordRes cbfn)
  {
    CmdBeldeToRemoveChallenges.beRes = cbfn;
    string str = "[ ";
    for (int index = 0; index < challengeIds.Count - 1; ++index)
      str = str + (object) challengeIds[index] + ", ";
    string json = str + (object) challengeIds[challengeIds.Count - 1] + "]";
    Debug.Log((object) string.Format("json: {0}", (object) json));
    string input1 = StringUtil.EncodeTo64(json);
    string input2 = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}", (object) token, (object) input1)));
    string data = string.Format("{0}.{1}.{2}", (object) token, (object) input1, (object) input2);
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
    float num = Time.realtimeSinceStartup - CmdBeldeToRemoveChallenges.lastTime;
    CmdBeldeToRemoveChallenges.lastTime = Time.realtimeSinceStartup;
    if (CmdBeldeToRemoveChallenges.www.isDone)
    {
      CmdBeldeToRemoveChallenges.waiting = false;
      if (CmdBeldeToRemoveChallenges.www.error == null)
      {
        string str1 = StringUtil.ASCIIGetString(CmdBeldeToRemoveChallenges.www.bytes);
        if (str1 != null)
        {
          int num1 = str1.IndexOf("[res]");
          if (num1 != -1)
          {
            string str2 = str1.Substring(num1 + "[res]".Length, str1.IndexOf("[/res]") - num1 - "[/res]".Length + 1);
            CmdBeldeToRemoveChallenges.beRes(true, str2);
          }
          else
          {
            int num2 = str1.IndexOf("[err]");
            if (num2 != -1)
            {
              string str2 = str1.Substring(num2 + "[err]".Length, str1.IndexOf("[/err]") - num2 - "[/err]".Length + 1);
              if (BlackLordInfo.Instance.showDebugMessages)
                Debug.Log((object) string.Format("CmdBeldeToRemoveChallenges. Response: {0}", (object) str2));
              CmdBeldeToRemoveChallenges.beRes(false, str2);
            }
            else
            {
              if (BlackLordInfo.Instance.showDebugMessages)
                Debug.Log((object) string.Format("CmdBeldeToRemoveChallenges. Error parsing the response from server. Response: {0}", (object) str1));
              CmdBeldeToRemoveChallenges.beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", str1, CmdBeldeToRemoveChallenges.www.error));
            }
          }
        }
        else
        {
          if (BlackLordInfo.Instance.showDebugMessages)
            Debug.Log((object) string.Format("CmdBeldeToRemoveChallenges. Server Response: null"));
          CmdBeldeToRemoveChallenges.beRes(false, "The response was null");
        }
      }
      else
      {
        if (BlackLordInfo.Instance.showDebugMessages)
          Debug.Log((object) string.Format("CmdBeldeToRemoveChallenges. Error parsing the response from server. Error: {0}", (object) CmdBeldeToRemoveChallenges.www.error));
        CmdBeldeToRemoveChallenges.beRes(false, CmdBeldeToRemoveChallenges.www.error);
      }
    }
    else
    {
      CmdBeldeToRemoveChallenges.accumTime += num;
      if ((double) CmdBeldeToRemoveChallenges.accumTime <= (double) BlackLordInfo.Instance.timeout)
        return;
      if (BlackLordInfo.Instance.showDebugMessages)
        Debug.Log((object) "CmdBeldeToRemoveChallenges. Command timeout");
      CmdBeldeToRemoveChallenges.waiting = false;
      CmdBeldeToRemoveChallenges.beRes(false, CmdBeldeToRemoveChallenges.www.error);
    }
  }
}
