/// <summary>
/// Parameterless delegate for events that carry no data.
/// </summary>
public delegate void EventHandler();
