/*
 * An in-game test panel that sends versus-match requests through VersusMatchDataManager from
 * editable fields and logs each callback's result. OnGUI draws text fields bound to the public
 * fields, plus buttons to fetch the match list, fetch received-match descriptions, send a new
 * match, reply to a received match and remove a finished match. Reply and Remove search the list
 * from VersusMatchListDataCache.GetMatchesList for the typed matchId instead of asking the server.
 * The send and reply callbacks write an id back into versusId, which changes the value used by the
 * next Send Match.
 */
using UnityEngine;

/*
    To be used only by test scne
*/
public class VersusTestMatchForm : MonoBehaviour 
{
	public string matchId;
	public string versusId = "versus33";
	public int seed = 314; // 3.14

	public string receiverId = "test2";
	public int senderTimeMs = 33;
	public int senderRetries = 11;

	public int receiverTimeMs = 333;
	public int receiverRetries = 111;

	/*
		accesible from func GUI in unity that shows funcs mapped to buttons
	*/
	public void OnGUI()
	{
		GUILayout.BeginHorizontal();
			// OnGUI runs several times per frame, so the typed player name is written into the
			// manager's SolnoLioConfig on every pass.
			SolnoLioConfig solnoLioConfig = VersusMatchDataManager.Instance.GetComponent<SolnoLioConfig>();
			GUILayout.Label("PlayerId:");
			solnoLioConfig.editorTestPlayerName = GUILayout.TextField(solnoLioConfig.editorTestPlayerName, GUILayout.Width(300));
		GUILayout.EndHorizontal();

		if (GUILayout.Button("Reset Cache"))
		{
			VersusMatchListDataCache.ResetCache();
		}
		if (GUILayout.Button("Get Match List"))
		{
			VersusMatchDataManager.GetMatchesList(
			    new VersusMatchDataManager.VersusGetMatchesListResponse(OnGetMatchesResponse)
			);
		}
		if (GUILayout.Button("Get Received Matches Descriptions"))
		{
			VersusMatchDataManager.GetReceivedMatchesDescriptions(
				new VersusMatchDataManager.VersusGetMatchesDescriptionResponse(OnGetReceivedMatchesDescriptionResponse)
			);
		}
		
		GUILayout.BeginHorizontal();
			GUILayout.Label("MatchId:");
			matchId = GUILayout.TextField(matchId, GUILayout.Width(100));
			GUILayout.Label("VersusId:");
			versusId = GUILayout.TextField(versusId, GUILayout.Width(100));
			GUILayout.Label("Seed:");
			// int.TryParse sets its out value to 0 when parsing fails. So clearing the box or
			// typing "abc" sets seed to 0, and the field shows "0" on the next pass. The same
			// holds for every numeric field below.
			int.TryParse( GUILayout.TextField(seed.ToString(), GUILayout.Width(100)), out seed );
			GUILayout.Label("ReceiverId:");
			receiverId = GUILayout.TextField( receiverId, GUILayout.Width(100));
			GUILayout.Label("Send Time Ms:");
			int.TryParse( GUILayout.TextField( senderTimeMs.ToString(), GUILayout.Width(100)), out senderTimeMs );
			GUILayout.Label("Send Retries:");
			int.TryParse( GUILayout.TextField( senderRetries.ToString(), GUILayout.Width(100)), out senderRetries );
		GUILayout.EndHorizontal();
		if (GUILayout.Button("Send Match"))
		{
			// Only the typed fields, a blank GhostAvatarDescription and the receiver id are filled
			// in here; MatchId and the receiver fields are left as the constructor sets them.
			VersusMatchData versusMatchData = new VersusMatchData();
			versusMatchData.VersusId = versusId;
			versusMatchData.Seed = seed;
			versusMatchData.SenderEndTimeMs = senderTimeMs;
			versusMatchData.SenderRetries = senderRetries;

			versusMatchData.SetSenderDescription( new GhostAvatarDescription() );
			// The path is a three-element array whose entries all hold the element type's default
			// value, not recorded positions.
			versusMatchData.SetSenderPath( new GhostRecordedPosition[3] );

			versusMatchData.ReceiverId = receiverId;

			VersusMatchDataManager.SendMatchToServer(versusMatchData,
				new VersusMatchDataManager.VersusSendMatchResponse(OnSendMatchResponse));
		}

		GUILayout.BeginHorizontal();
			GUILayout.Label("Receiver Time Ms:");
			int.TryParse( GUILayout.TextField( receiverTimeMs.ToString(), GUILayout.Width(100)), out receiverTimeMs );
			GUILayout.Label("Receiver Retries:");
			int.TryParse( GUILayout.TextField( receiverRetries.ToString(), GUILayout.Width(100)), out receiverRetries );
		GUILayout.EndHorizontal();
		if (GUILayout.Button("Reply Match"))
		{

			VersusMatchListData matchesList = VersusMatchListDataCache.GetMatchesList();
			// Find returns the first entry whose MatchId equals the typed string exactly, or null
			// if none does. The retries and end time are written into that cached object itself
			// before it is sent.
			VersusMatchData received = matchesList.ReceivedMatches.Find( (x) => {return x.MatchId == matchId;} );
			if (received != null)
			{
				received.ReceiverRetries = receiverRetries;
				received.ReceiverEndTimeMs = receiverTimeMs;

				VersusMatchDataManager.SendMatchReplyToServer(received,
					new VersusMatchDataManager.VersusSendMatchReplyResponse(OnSendMatchReplyResponse));
			}
			else
			{
				Debug.LogError("no received match with id " + matchId + " to reply");
			}

		}

		if (GUILayout.Button("Remove Finished Match"))
		{

			VersusMatchListData matchesList = VersusMatchListDataCache.GetMatchesList();
			// Only FinishedMatches is searched, so a matchId that exists only among received
			// matches falls through to the error branch.
			VersusMatchData finished = matchesList.FinishedMatches.Find( (x) => {return x.MatchId == matchId;} );
			if (finished != null)
			{
				// The single match is wrapped in a one-element array because RemoveFinishedMatches
				// takes an array.
				VersusMatchDataManager.RemoveFinishedMatches(new VersusMatchData[]{finished},
					new VersusMatchDataManager.VersusRemoveFinishedMatchesResponse(OnRemoveFinishedMatchesResponse));
			}
			else
			{
				Debug.LogError("no received match with id " + matchId + " to reply");
			}

		}
	}

	private void OnGetMatchesResponse(bool res, VersusMatchListData matchesList)
	{
		if (res)
		{
			Debug.Log("--- GET MATCH LIST OK! ---");
			Debug.Log(matchesList.ToJson());
		}
		else
		{
			Debug.Log("--- GET MATCH LIST ERROR! ---");
		}
	}

	private void OnGetReceivedMatchesDescriptionResponse(bool res, VersusMatchData[] receivedMatches)
	{
		if (res)
		{
			Debug.Log("--- GET RECEIVED MATCHES DESCRIPTIONS OK! ---");
			foreach (VersusMatchData received in receivedMatches)
			{
				// Each received match is serialized and JSON-encoded on its own, giving one log
				// line per match.
				Debug.Log( MiniJSON.jsonEncode(received.Serialize()) );
			}
		}
		else
		{
			Debug.Log("--- GET RECEIVED MATCHES DESCRIPTIONS ERROR! ---");
		}
	}

	private void OnSendMatchResponse(bool res, string matchId)
	{
		if (res)
		{
			Debug.Log("--- SEND MATCH OK! ---");
			// Here matchId is the callback parameter, which shadows the field, so the id the
			// server returns goes into versusId and the matchId text box is left unchanged.
			versusId = matchId;
			Debug.Log( matchId );
		}
		else
		{
			Debug.Log("--- SEND MATCH ERROR! ---");
		}
	}

	private void OnSendMatchReplyResponse(bool res)
	{
		if (res)
		{
			Debug.Log("--- SEND MATCH REPLY OK! ---");
			// This callback has no matchId parameter, so the matchId field (the id typed in the
			// panel) is copied into versusId.
			versusId = matchId;
			Debug.Log( matchId );
		}
		else
		{
			Debug.Log("--- SEND MATCH REPLY ERROR! ---");
		}
	}
	
	private void OnRemoveFinishedMatchesResponse(bool res)
	{
		if (res)
		{
			Debug.Log("--- REMOVE FINISHED MATCHES OK! ---");
		}
		else
		{
			Debug.Log("--- REMOVE FINISHED MATCHES ERROR! ---");
		}
	}	
}
