/// <summary>
/// Handler signatures for a collected value and for a named counter's new value.
/// </summary>
public delegate void CollectEventHandler(int value);
public delegate void CounterUpdatedEventHandler(string name, int value);
