/*
 * Maps string keys to FigStateAction objects; Add throws on a duplicate key.
 */
using System.Collections.Generic;

public class FigStateActionDictionary : Dictionary<string, FigStateAction>
{
}
