/// <summary>
/// This game's GameData: the saves are encrypted with GameDataBase.EncryptionMagic.
/// </summary>
public class FF_GameData : GameData {

	public FF_GameData() : base(EncryptionMagic) {
	}
}
