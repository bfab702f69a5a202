/// <summary>
/// Parameterless void callback with the same shape as Delegate_Enter and Delegate_Exit.
/// </summary>
public delegate void Delegate_Execute();
