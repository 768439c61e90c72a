/*
 * Gunzips a byte array, reads the result as ASCII text and passes it to the success callback. Any
 * error goes to the error callback and stops the chain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class GD_UnpackCommand : GD_Command<GameData> {
	private Action<string> OnSuccess;
	private Action<string> OnError;
	private byte[] packed;

	public GD_UnpackCommand (GameData gd, byte[] packed, Action<string> onSuccess, Action<string> onError) : base(gd) {
		OnSuccess = onSuccess;
		OnError = onError;
		this.packed = packed;
	}

	protected override void OnExecute(GameData gd) {
		byte[] data = Unpack(packed);
		if (data != null) {
			string json = StringUtil.ASCIIGetString(data);
			if (json != null && OnSuccess != null) {
				OnSuccess(json);
			}
		}
	}

	protected byte[] Unpack(byte[] bytes) {
		try {
			// Reads in 2048-byte blocks until Read returns 0, copying only the bytes each call
			// actually filled.
			int block = 2048;
			byte[] data = new byte[block];

			int size = 0;
			List<byte> byteList = new List<byte>(block);
			GZipInputStream gzi = new GZipInputStream(new MemoryStream(bytes));
			try {
				do {
					size = gzi.Read(data, 0, block);
					for (int i = 0; i < size; i++) {
						byteList.Add(data[i]);
					}
				} while(size > 0);			
			} finally {
				// Closes the stream even when a read throws.
				gzi.Close();
			}
			return byteList.ToArray();
		} catch (Exception e) {
			Debug.LogWarning("[GD_UnpackCommand] Error while unpacking..." + e.ToString());
			if (OnError != null) {
				OnError(e.Message);
			}
			// Null makes OnExecute skip the success callback, since OnError has already run.
			return null;
		}	
	}
}
