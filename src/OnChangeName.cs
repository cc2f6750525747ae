/// <summary>
/// Delegate type for handlers that take a single name string and return nothing.
/// </summary>
public delegate void OnChangeName(string name);
