/// <summary>
/// Keeps the game data given at construction and passes it to the subclass's OnExecute each time
/// Execute is called.
/// </summary>
public abstract class GD_Command<T>  where T : GameDataBase<T> {
    private T gameData;

    public GD_Command(T gd) {
        this.gameData = gd;
    }

    public void Execute() {
        OnExecute(gameData);
    }

    protected abstract void OnExecute(T gd);

}
