/*
 * Looks up FigVars by name in a list: the first match wins, and a missing name gives null.
 */
using System.Collections.Generic;

namespace Flicker
{
	[System.Serializable]
	public class FigVarList
	{
		public List<FigVar> vars = new List<FigVar>();
		
		public bool VarExists(string inName)
		{
			return GetVar(inName) != null;
		}
		
		public FigVar GetVar(string inName)
		{
			foreach(FigVar var in this.vars)
			{
				if(var.name == inName)
					return var;
			}
			
			return null;
		}
	}
}
