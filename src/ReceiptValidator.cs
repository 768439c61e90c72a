using UnityEngine;

/// <summary>
/// Asks the server whether an App Store receipt is genuine (CmdValidateReceipt). The server's
/// [res] payload is "1" for a valid receipt and "0" for one it refuses. One check at a time: a new
/// call replaces the callback.
/// </summary>
public class ReceiptValidator : MonoBehaviour {
	public static ReceiptValidator Instance;

	private ReceiptValidatorRes cb;

	void Awake() {
		Instance = this;
		DontDestroyOnLoad(this);
	}

	void Update() {
		CmdValidateReceipt.Update();
	}

	public void ValidateReceipt(string receiptBase64, bool isTest, ReceiptValidatorRes ber) {
		cb = ber;
		CmdValidateReceipt.ValidateReceipt(receiptBase64, isTest, new BlackLordRes(onValidateReceiptRes));
	}

	private void onValidateReceiptRes(bool res, string str) {
		if (cb != null) {
			cb(res, res && str == "1");
		}
	}
}
