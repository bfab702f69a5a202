/*
 * Maps string keys to FigStateQuery objects; Add throws on a duplicate key.
 */
using System.Collections.Generic;

public class FigStateQueryDictionary : Dictionary<string, FigStateQuery>
{
}
