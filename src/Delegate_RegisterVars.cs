/// <summary>
/// Parameterless callback that returns an array of strings, which may be empty.
/// </summary>
public delegate string[] Delegate_RegisterVars();
