/*
 * Holds one designer-set value of float, int, string or bool, with varType telling which field is
 * meaningful. The machine looks these up by name and hands the same instances to actions and
 * queries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FigStateVariable : FigEditableArrayItemBase
{
	public FigStateVariableType varType;
	
	public float 	floatValue;
	public int 		intValue;
	public bool 	boolValue;
	public string	stringValue = string.Empty;

	/// <summary>
	/// Leaves varType at its default enum value and every field at its default; Clone starts from
	/// this and then copies each field across.
	/// </summary>
	public FigStateVariable()
	{

	}

	/// <summary>
	/// Each typed constructor sets varType and then the matching field; the Set overloads write
	/// only their own field and never change varType.
	/// </summary>
	public FigStateVariable(float inFloat)
	{
		varType = FigStateVariableType.Float;
		Set(inFloat);
	}
	public FigStateVariable(int inInt)
	{
		varType = FigStateVariableType.Int;
		Set(inInt);
	}
	public FigStateVariable(string inString)
	{
		varType = FigStateVariableType.String;
		Set(inString);
	}
	public FigStateVariable(bool inBool)
	{
		varType = FigStateVariableType.Bool;
		Set(inBool);
	}
	
	public FigStateVariable Clone()
	{
		FigStateVariable newVar = new FigStateVariable();
		newVar.varType 		= varType;
		newVar.floatValue 	= floatValue;
		newVar.boolValue	= boolValue;
		newVar.intValue 	= intValue;
		newVar.stringValue 	= stringValue;
		
		return newVar;
	}
	
	public string ValueAsString()
	{
		// Reads only the field that varType selects; a type outside these four cases yields
		// "Error".
		switch(varType)
		{
			case FigStateVariableType.Float:
				return string.Empty+floatValue;
			case FigStateVariableType.Int:
				return string.Empty+intValue;
			case FigStateVariableType.String:
				return stringValue;
			case FigStateVariableType.Bool:
				return string.Empty+boolValue;
		}
		return "Error";
	}
		
	public float Float()
	{
		return floatValue;
	}
	public int Int()
	{
		return intValue;
	}
	public string String()
	{
		return stringValue;
	}

	public bool Bool()
	{
		return boolValue;
	}

	public void Set(float inFloat)
	{
		floatValue = inFloat;
	}
	public void Set(int inInt)
	{
		intValue = inInt;
	}
	public void Set(string inString)
	{
		stringValue = inString;
	}
	public void Set(bool inBool)
	{
		boolValue = inBool;
	}
}

public class FSVDict : Dictionary<string, FigStateVariable>
{
}
