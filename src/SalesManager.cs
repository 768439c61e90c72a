using UnityEngine;
using System.Text;

/// <summary>
/// Manages the state of the current in-game sale.
/// </summary>
public class SalesManager : MonoBehaviorSingletonCreate<SalesManager>
{
    public DailyOfferInfo CurrentSale
    {
        get
        {
            return currentSale;
        }
    }

    // A secret key that is used to encrypt and decrypt the sale information.
    // Do not change this since the sale saving is dependent on this being constant.
    readonly string key = "SALE_ENCRYPTION_KEY_PLACEHOLDER";

    DailyOfferInfo currentSale;

    /// <summary>
    /// Classes that inherit from MonoBehaviorSingleton must implement Initialize() instead of
    /// Awake().
    /// </summary>
    protected override void Initialize()
    {
        // ALWAYS do this
        DontDestroyOnLoad(this);

        LoadCurrentSale();
    }

    /// <summary>
    /// Marks the specified sale as the current one.
    /// </summary>
    public void SetDailyOffer(DailyOfferInfo info)
    {
        currentSale = info;
        // Saved immediately so the offer survives a restart through LoadCurrentSale.
        SaveCurrentSale();
    }

    /// <summary>
    /// From saved state, loads the current offer if there is any.
    /// </summary>
    /// <returns>
    /// If a valid sale was loaded.
    /// </returns>
    bool LoadCurrentSale()
    {
        // Cleared first so CurrentSale is null when nothing is stored or the sale has expired.
        currentSale = null;

        string encryptedSale = PlayerPrefsWrapper.GetString("CurrentOffer", string.Empty);

        //retrieve the info
        if (encryptedSale != string.Empty)
        {
            // Decrypt a cached sale so that local state cannot be modified.
            byte[] bytesToDecrypt = StringUtil.DecodeFrom64ToByteArray(encryptedSale);
            byte[] decryptedBytes = XOREncryption.Decrypt(bytesToDecrypt, key);
            // Must stay ASCII to match SaveCurrentSale. Non-ASCII characters become '?' on save,
            // so only ASCII text round-trips.
            string saleString = System.Text.Encoding.ASCII.GetString(decryptedBytes);

            currentSale = new DailyOfferInfo(saleString);

            if (!currentSale.HasExpired())
            {
                return true;
            }
            else
            {
                // The expired entry stays stored and is rejected on every load until SetDailyOffer
                // overwrites it.
                currentSale = null;
            }
        }

        return false;
    }

    /// <summary>
    /// Saves the current sale.
    /// </summary>
    void SaveCurrentSale()
    {
        // Load reverses these steps: ASCII bytes, XOR with key, Base64, stored under
        // "CurrentOffer". Both methods must change together, or saved sales stop decoding.
        string saleAsString = currentSale.dailyOfferString;
        byte[] bytesToEncrypt = System.Text.Encoding.ASCII.GetBytes(saleAsString);
        byte[] encryptedBytes = XOREncryption.Encrypt(bytesToEncrypt, key);
        string encryptedSale = StringUtil.EncodeTo64(encryptedBytes);
        PlayerPrefsWrapper.SetString("CurrentOffer", encryptedSale);
    }
}
