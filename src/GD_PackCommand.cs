/*
 * Gzip-compresses a JSON string and hands the bytes to OnSuccess. Pack reports its own failures
 * through OnError and returns null, and OnExecute then skips OnSuccess, so at most one of the two
 * callbacks runs.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;

public class GD_PackCommand : GD_Command<GameData> {
	private Action<byte[]> OnSuccess;
	private Action<string> OnError;
	private string json;

	public GD_PackCommand (GameData gd, string json, Action<byte[]> onSuccess, Action<string> onError) : base(gd) {
		OnSuccess = onSuccess;
		OnError = onError;
		this.json = json;
	}

	protected override void OnExecute(GameData gd) {
		// ASCII encoding turns each non-ASCII character into '?', so only ASCII text survives
		// packing unchanged.
		byte[] packed = Pack(Encoding.ASCII.GetBytes(json));
		if (packed != null && OnSuccess != null) {
			OnSuccess(packed);
		}
	}

	protected byte[] Pack(byte[] bytes) {
		try {
			MemoryStream ms = new MemoryStream();
			GZipOutputStream gzo = new GZipOutputStream(ms);
			try {
				gzo.Write(bytes, 0, bytes.Length);
			} finally {
				// Closing finishes the gzip stream, so the ToArray after it holds the complete
				// output.
				gzo.Close();
			}
			return ms.ToArray();
		} catch (Exception e) {
			Debug.LogWarning("[GD_PackCommand] Error while packing..." + e.ToString());
			if (OnError != null) {
				OnError(e.Message);
			}
			return null;
		}
	}
}
