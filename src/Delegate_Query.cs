/// <summary>
/// Callback that takes an FSVDict of variables and returns a true or false answer.
/// </summary>
public delegate bool Delegate_Query(FSVDict inVars);
