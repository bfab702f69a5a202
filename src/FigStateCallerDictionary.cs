/*
 * Maps string keys to FigStateCaller objects; Add throws on a duplicate key.
 */
using System.Collections.Generic;

public class FigStateCallerDictionary : Dictionary<string, FigStateCaller>
{
}
