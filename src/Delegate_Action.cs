/// <summary>
/// Callback that takes an FSVDict of variables and returns nothing.
/// </summary>
public delegate void Delegate_Action(FSVDict inVars);
