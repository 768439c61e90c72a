/*
 * Round-trips a DataObject holding every kind of value through its byte form, and checks XOR plus
 * base64 on save strings with each key that is passed in. Each XOR check encrypts and then
 * decrypts with the same key, so only the pairing of the two calls is tested, not a fixed output.
 */
using System.Text;
using Xunit;

namespace Game.Tests
{
	/// <summary>The binary data-object codec and the XOR + base64 obfuscation of saved data, with the keys the game uses.</summary>
	public class UtilitiesTests : GameTest
	{
		[Fact]
		public void ADataObjectRoundTripsThroughBytes()
		{
			DataObject child = new DataObject();
			child.SetString("name", "reaper");
			child.SetInt("lives", 1);

			DataObject root = new DataObject();
			root.type = 3;
			// Zero, one, minus one and a large value cover the different sizes of integer in the
			// byte form.
			root.SetInt("zero", 0);
			root.SetInt("one", 1);
			root.SetInt("minusOne", -1);
			root.SetInt("big", 123456789);
			root.SetFloat("speed", 12.5f);
			root.SetString("title", "Ice run");
			root.SetDataObject("child", child);
			root.SetIntArray("ints", new[] { 4, 0, -7 });
			root.SetFloatArray("floats", new[] { 0.25f, -3f });
			// A duplicate entry checks that string arrays keep both copies and their order.
			root.SetStringArray("names", new[] { "a", "reaper", "a" });
			// The same child object is also stored as an array element, next to an empty
			// DataObject.
			root.SetDataObjectArray("children", new[] { child, new DataObject() });

			DataObject read = DataObject.FromBytes(DataObject.ToBytes(root));

			Assert.Equal(3, read.type);
			Assert.Equal(0, read.GetInt("zero", 9));
			Assert.Equal(1, read.GetInt("one", 9));
			Assert.Equal(-1, read.GetInt("minusOne", 9));
			Assert.Equal(123456789, read.GetInt("big", 9));
			Assert.Equal(12.5f, read.GetFloat("speed", 0f));
			Assert.Equal("Ice run", read.GetString("title", null));
			Assert.Equal("reaper", read.GetDataObject("child", null).GetString("name", null));
			Assert.Equal(1, read.GetDataObject("child", null).GetInt("lives", 9));
			Assert.Equal(new[] { 4, 0, -7 }, read.GetIntArray("ints", null));
			Assert.Equal(new[] { 0.25f, -3f }, read.GetFloatArray("floats", null));
			Assert.Equal(new[] { "a", "reaper", "a" }, read.GetStringArray("names", null));
			DataObject[] children = read.GetDataObjectArray("children", null);
			Assert.Equal(2, children.Length);
			Assert.Equal("reaper", children[0].GetString("name", null));
			// A key that was never written gives back the default passed in.
			Assert.Equal(7, read.GetInt("missing", 7));
		}

		[Theory]
		[InlineData("XOR_KEY_PLACEHOLDER")]              // BeldeToCompletedMobs: the validated mob reward
		[InlineData("SALE_ENCRYPTION_KEY_PLACEHOLDER")]  // SalesManager: the cached daily offer
		public void XorAndBase64RoundTripWithTheGamesKeys(string key)
		{
			string json = "{\"id\":7,\"rewardType\":3,\"rewardItemId\":\"412\",\"rewardItemCount\":2}";

			// The ASCII bytes are XORed with the key and then base64-encoded, which is how the
			// string is stored.
			string saved = StringUtil.EncodeTo64(XOREncryption.Encrypt(Encoding.ASCII.GetBytes(json), key));
			// Base64 decoding alone must not give back readable field names.
			Assert.DoesNotContain("rewardType", StringUtil.DecodeFrom64(saved));

			string read = StringUtil.ASCIIGetString(XOREncryption.Decrypt(StringUtil.DecodeFrom64ToByteArray(saved), key));
			Assert.Equal(json, read);
			// Base64 on its own also round-trips the text.
			Assert.Equal(json, StringUtil.DecodeFrom64(StringUtil.EncodeTo64(json)));
		}

		[Fact]
		public void TheLocalSaveKeyDerivedByXorDecryptsWhatItEncrypted()
		{
			// GameData's local copy: the data key XORed with a second key, then used on the bytes.
			string localKey = XOREncryption.Encrypt("GameDataKey", "LocalKey");
			byte[] data = Encoding.ASCII.GetBytes("skullies=120;bucks=4");

			byte[] encrypted = XOREncryption.Encrypt(data, localKey);
			// Encryption changes the bytes, and Decrypt with the same key restores them exactly.
			Assert.NotEqual(data, encrypted);
			Assert.Equal(data, XOREncryption.Decrypt(encrypted, localKey));
		}
	}
}
