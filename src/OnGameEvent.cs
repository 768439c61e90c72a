/// <summary>
/// The signature for a game event handler, which takes a sender object and a GameEvent argument.
/// </summary>
public delegate void OnGameEvent(object sender, GameEvent e);
