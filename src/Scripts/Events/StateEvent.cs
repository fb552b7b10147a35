/// <summary>
/// Declares a handler that receives a GameState.
/// </summary>
public delegate void StateChangedEventHandler(GameState state);
