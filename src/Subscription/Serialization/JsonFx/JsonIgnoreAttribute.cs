using System;

namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Leaves the member out of the JSON, both ways.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
	public class JsonIgnoreAttribute : Attribute
	{
	}
}
