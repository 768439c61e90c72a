/*
 * Decodes the stored Base64 string to bytes with StringUtil and passes them to onSuccess; a null
 * result or any thrown exception is logged and reported to onError with a fixed message instead.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class GD_DecodeCommand : GD_Command<GameData> {

    private Action<byte[]> OnSuccess;
    private Action<string> OnError;
    private string base64;

    public GD_DecodeCommand(GameData gd, string base64, Action<byte[]> onSuccess, Action<string> onError) : base(gd) {
        this.OnSuccess = onSuccess;
        this.OnError = onError;
        this.base64 = base64;
    }

    protected override void OnExecute(GameData gd) {
        // OnSuccess runs inside this try, so an exception thrown by that callback is caught below
        // and turns into an OnError call.
        try {
            byte[] bytes = StringUtil.DecodeFrom64ToByteArray(base64);
            if (bytes != null) {
                if (OnSuccess != null)
                    OnSuccess(bytes);
            } else {
                Debug.LogError("[GD_DecodeCommand] bytes array is null...");
                if (OnError != null)
                    OnError("[GD_DecodeCommand] bytes array is null...");
            }
        } catch (Exception e) {
            Debug.LogError("[GD_DecodeCommand]" + e.Message);
            if (OnError != null)
                OnError("[GD_DecodeCommand] error decoding from Base64 to ByteArray...");
        }
    }
}
