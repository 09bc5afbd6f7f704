using System;

namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Gives the JSON name a field or property is written and read under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonNameAttribute : Attribute
	{
		public string Name { get; private set; }

		public JsonNameAttribute(string name)
		{
			Name = name;
		}
	}
}
