/// <summary>
/// Parameterless void callback with the same shape as Delegate_Enter and Delegate_Execute.
/// </summary>
public delegate void Delegate_Exit();
