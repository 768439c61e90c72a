using System;
using UnityEngine;

/// <summary>
/// Gets the server's current UTC date. The callback gets DateTime.MinValue when the server cannot
/// be reached or answers with an error. One request at a time: a new call replaces the callback.
/// </summary>
public class ServerDate : MonoBehaviour {
	public static ServerDate Instance;

	private ServerDateBackEndRes cb;

	void Awake() {
		Instance = this;
		DontDestroyOnLoad(this);
	}

	void Update() {
		CmdGetServerDate.Update();
	}

	public void GetServerDate(ServerDateBackEndRes ber) {
		cb = ber;
		CmdGetServerDate.GetServerDate(new BlackLordRes(onServerDateRes));
	}

	private void onServerDateRes(bool res, string str) {
		DateTime date = DateTime.MinValue;
		int seconds;
		if (res && int.TryParse(str, out seconds)) {
			date = DateUtil.ConvertToDateTime(seconds);
		}
		if (cb != null) {
			cb(date);
		}
	}
}
