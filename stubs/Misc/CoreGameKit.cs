// Stand-in for DarkTonic Core GameKit's world variables (game kit package): named variables that keep an int.
using System.Collections.Generic;

namespace DarkTonic.CoreGameKit
{
	public class InGameWorldVariable
	{
		public string Name { get; private set; }
		public int CurrentIntValue { get; private set; }

		public InGameWorldVariable(string name)
		{
			Name = name;
		}

		public void SetIntValueIfAllowed(int value)
		{
			CurrentIntValue = value;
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
				variable = variables[variableName] = new InGameWorldVariable(variableName);
			}
			return variable;
		}
	}
}
