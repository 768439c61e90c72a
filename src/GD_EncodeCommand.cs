/*
 * Encodes the given byte array to Base64 with StringUtil and passes the string to onSuccess; an
 * empty result or any thrown exception is logged and reported to onError with a fixed message.
 */
using System;

public class GD_EncodeCommand : GD_Command<GameData> {
    private Action<string> OnSuccess;
    private Action<string> OnError;
    private byte[] bytesToEncode;

    public GD_EncodeCommand(GameData gd, byte[] bytesToEncode, Action<string> onSuccess, Action<string> onError) : base(gd) {
        this.OnSuccess = onSuccess;
        this.OnError = onError;
        this.bytesToEncode = bytesToEncode;
        }


    protected override void OnExecute(GameData gd) {
        // OnSuccess runs inside this try, so if that callback throws, OnError is called as well.
        try {
            string base64 = StringUtil.EncodeTo64(bytesToEncode);
            // Only a result equal to string.Empty is routed to OnError.
            if (base64 != string.Empty) {
                if(OnSuccess != null)
                    OnSuccess(base64);
            } else {
                UnityEngine.Debug.LogError("[GD_EncodeCommand] Base64 is null...");
                if (OnError != null)
                    OnError("[GD_EncodeCommand] Base64 is null...");
            }
        } catch (Exception e) {
            UnityEngine.Debug.LogError("[GD_EncodeCommand]" + e.Message);
            if (OnError != null)
                OnError("[GD_EncodeCommand] Error encoding to base64...");
            }

        }
    }
