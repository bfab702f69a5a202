/// <summary>
/// Parameterless void callback, alike in shape to the Enter, Execute and Exit delegates.
/// </summary>
public delegate void Delegate_UI();
