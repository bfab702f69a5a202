/*
 * Holds one named saved value of a given entry type, with separate single and array fields for
 * bool, string, float, int, long and Color.
 */
using UnityEngine;

public class FigSaveEntry
{
    public string name;
    public FigSaveEntryType entryType;
    public bool isArray;
    public bool boolValue;
    public bool[] boolValues;
    public string stringValue;
    public string[] stringValues;
    public float floatValue;
    public float[] floatValues;
    public int intValue;
    public int[] intValues;
    public long longValue;
    public long[] longValues;
    public Color colorValue;
    public Color[] colorValues;
}
