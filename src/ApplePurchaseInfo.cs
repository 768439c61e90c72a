/*
 * Turns a base64 App Store receipt into an ApplePurchaseInfo and runs local checks on it.
 * ParseReceiptBase64 decodes the outer receipt and rewrites its "key = value;" text so MiniJSON
 * can read it. It then decodes and rewrites the nested "purchase-info" blob and passes the result
 * to ParsePurchaseInfo. ParsePurchaseInfo can also read the underscore-keyed field names used by
 * validated receipts. Every parse failure ends in null rather than an exception. Valid combines a
 * purchase-date window with a bundle-identifier match.
 */
using System;
using System.Collections;
using UnityEngine;

public class ApplePurchaseInfo
{
    /// <summary>
    /// Global switch that makes ParseReceiptBase64 log every intermediate string, including the
    /// decoded signature.
    /// </summary>
    public static bool showDebugInfo = false;

    public int quantity;
    public string product_id;
    public string transaction_id;
    public DateTime purchase_date;
    public string original_transaction_id;
    public DateTime original_purchase_date;
    public string app_item_id;
    public int version_external_identifier;
    public string bid;
    public string bvrs;

    /// <summary>
    /// Runs in this order: base64 decode, rewrite, JSON decode, then base64 decode and rewrite of
    /// "purchase-info". If the key is missing or not a string, jsonPurchaseInfo stays empty and the
    /// final call returns null.
    /// </summary>
    public static ApplePurchaseInfo ParseReceiptBase64(string receiptBase64)
    {
        try
        {
            string receipt = StringUtil.DecodeFrom64(receiptBase64);
            string receiptJson = AppleJsonToJson(receipt);

            string noJsonPurchaseInfo   = String.Empty;
            string jsonPurchaseInfo   = String.Empty;
            string sign   = String.Empty;

            IDictionary ht = MiniJSON.jsonDecode(receiptJson) as Hashtable;
            if (MiniJSON.lastDecodeSuccessful() && ht != null)
            {
                if (ht.Contains("signature") && (ht["signature"] is string))
                {
                    // The decoded signature is only shown in the debug log and takes no part in
                    // the result.
                    sign = StringUtil.DecodeFrom64((string)ht["signature"]);
                }

                if (ht.Contains("purchase-info") && (ht["purchase-info"] is string))
                {
                    noJsonPurchaseInfo = StringUtil.DecodeFrom64((string)ht["purchase-info"]);
                    jsonPurchaseInfo = AppleJsonToJson(noJsonPurchaseInfo);
                }
            }

            if(showDebugInfo)
            {
                 
                Debug.Log("---------------------");
                Debug.Log("---------------------");
                Debug.Log("---------------------");

                Debug.Log("Receipt No Json:");
                Debug.Log(receipt);
                Debug.Log("---------------------");
                Debug.Log("Receipt Json:");
                Debug.Log(receiptJson);
                Debug.Log("---------------------");
                Debug.Log("Purchase Info No Json:");
                Debug.Log(noJsonPurchaseInfo);
                Debug.Log("---------------------");
                Debug.Log("Purchase Info Json:");
                Debug.Log(jsonPurchaseInfo);
                Debug.Log("---------------------");
                Debug.Log("Signature:");
                Debug.Log(sign);
                Debug.Log("---------------------");
                Debug.Log("---------------------");
                Debug.Log("---------------------");

            }


            // False selects the hyphenated key names ("product-id", "item-id") found inside the
            // raw purchase-info.
            return ParsePurchaseInfo(jsonPurchaseInfo, false);
        }
        catch (Exception ex)
        {
            Debug.LogError("Error parsing receipt: " + ex.ToString());
            return null;
        }
    }

	
	/// <summary>
	/// useValidateReceiptIds picks underscore keys ("product_id", "app_item_id") over hyphenated
	/// ones ("product-id", "item-id"). "quantity", "bid" and "bvrs" are read under the same name
	/// either way. A missing field falls back to 0, an empty string or DateTime.MinValue instead of
	/// failing.
	/// </summary>
	public static ApplePurchaseInfo ParsePurchaseInfo(string purchaseInfoJson, bool useValidateReceiptIds)
    {
        try
        {
	        if (string.IsNullOrEmpty(purchaseInfoJson))
	        {
	            return null;
	        }
	
	        object jsonDecode = MiniJSON.jsonDecode(purchaseInfoJson);
	        if (!MiniJSON.lastDecodeSuccessful())
	        {
	            return null;
	        }
	
	        // A valid top-level JSON array or scalar also ends here with null.
	        if (!(jsonDecode is Hashtable))
	        {
	            return null;
	        }
	
	        Hashtable ht = (Hashtable)jsonDecode;
	
	        ApplePurchaseInfo info = new ApplePurchaseInfo();
	        info.quantity = MiniJSONUtils.GetInt32(ht, "quantity", 0);
	        info.product_id = MiniJSONUtils.GetString(ht, useValidateReceiptIds ? "product_id" : "product-id", string.Empty);
	        info.transaction_id = MiniJSONUtils.GetString(ht, useValidateReceiptIds ? "transaction_id" : "transaction-id", string.Empty);
	        info.purchase_date = GetDateTime(ht, useValidateReceiptIds ? "purchase_date" : "purchase-date", DateTime.MinValue);
	        info.original_transaction_id = MiniJSONUtils.GetString(ht, useValidateReceiptIds ? "original_transaction_id" : "original-transaction-id", string.Empty);
	        info.original_purchase_date = GetDateTime(ht, useValidateReceiptIds ? "original_purchase_date" : "original-purchase-date", DateTime.MinValue);
	        info.app_item_id = MiniJSONUtils.GetString(ht, useValidateReceiptIds ? "app_item_id" : "item-id", string.Empty);
	        info.version_external_identifier = MiniJSONUtils.GetInt32(ht, useValidateReceiptIds ? "version_external_identifier" : "version-external-identifier", 0);
	        info.bid = MiniJSONUtils.GetString(ht, "bid", string.Empty);
	        info.bvrs = MiniJSONUtils.GetString(ht, "bvrs", string.Empty);
	
	        return info;
	        }        
	        catch(Exception ex)
	        {
	            Debug.LogError("Error parsing purchase info: " + ex.ToString());
	            return null;
	        }
    }

    /// <summary>
    /// The value has its double quotes and any "Etc/GMT" suffix removed before TryParse.
    /// SpecifyKind only labels the result as UTC and does not shift the clock time. A missing key,
    /// a non-string value or an unparseable value returns defaultValue.
    /// </summary>
    private static DateTime GetDateTime(Hashtable ht, string key, DateTime defaultValue)
    {
        DateTime dt;
        if (ht.Contains(key) && (ht[key] is string) && DateTime.TryParse(((string)ht[key]).Replace("\"", string.Empty).Replace("Etc/GMT", string.Empty), out dt))
        {
            dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            return dt;
        }
        return defaultValue;
    }

    /// <summary>
    /// A plain text swap with no quoting awareness: every ';' becomes ',', including any inside
    /// values, and only " = " with surrounding spaces becomes " : ".
    /// </summary>
    private static string AppleJsonToJson(string noJson)
    {
        string json = noJson.Replace(';', ',');
        json = json.Replace(" = ", " : ");
        return json;
    }

    public override string ToString()
    {
        return "quantity: " + this.quantity.ToString() + 
        "\nproduct_id: " + this.product_id + 
        "\ntransaction_id: " + this.transaction_id + 
        "\npurchase_date: " + this.purchase_date.ToString() + 
        "\noriginal_transaction_id: " + this.original_transaction_id + 
        "\noriginal_purchase_date: " + this.original_purchase_date.ToString() + 
        "\napp_item_id: " + this.app_item_id + 
        "\nversion_external_identifier: " + this.version_external_identifier.ToString() + 
        "\nbid: " + this.bid + 
        "\nbvrs: " + this.bvrs + 
        "\n";
    }

    /// <summary>
    /// Passes when no date was parsed (MinValue), or when the date is less than 24 hours ahead of
    /// now. A purchase 3 hours ago gives -3 hours and passes. A date 30 hours ahead gives 30 and
    /// fails.
    /// </summary>
    public bool ValidPurchaseDate()
    {
        return (this.purchase_date == DateTime.MinValue)
            || (((TimeSpan)(this.purchase_date - DateTime.UtcNow)).TotalHours < 24d);
    }

    /// <summary>
    /// An absent or empty bid is accepted. Otherwise only the single identifier hard-coded here
    /// matches.
    /// </summary>
    public bool ValidBundleIdentifier()
    {
        return string.IsNullOrEmpty(this.bid) || (this.bid == "com.britetra.skiingfred");
    }

    public bool Valid()
    {
        return this.ValidPurchaseDate() && this.ValidBundleIdentifier();
    }

}
