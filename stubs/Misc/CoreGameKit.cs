// Stand-in for DarkTonic Core GameKit's world variables (game kit package): named variables (plain: the value set is not kept).
using System.Collections.Generic;

namespace DarkTonic.CoreGameKit
{
	public class InGameWorldVariable
	{
		public void SetIntValueIfAllowed(int value)
		{
		}
	}

	public static class WorldVariableTracker
	{
		private static readonly Dictionary<string, InGameWorldVariable> variables = new Dictionary<string, InGameWorldVariable>();

		// Created on first use.
		public static InGameWorldVariable GetWorldVariable(string variableName)
		{
			InGameWorldVariable variable;
			if (!variables.TryGetValue(variableName, out variable))
			{
				variable = variables[variableName] = new InGameWorldVariable();
			}
			return variable;
		}
	}
}
