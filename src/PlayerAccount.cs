/// <summary>
/// The player's one GameData: made and loaded from the local save the first time it is asked for.
/// </summary>
public static class PlayerAccount {

	private static GameData gameData;

	public static GameData GameData {
		get {
			if (gameData == null) {
				gameData = new FF_GameData();
				gameData.Load();
			}
			return gameData;
		}
		set {
			gameData = value;
		}
	}
}
