using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace Subscription.Serialization.JsonFx
{
	/// <summary>
	/// Maps the JsonName / JsonIgnore attributes onto Newtonsoft.Json. Public instance fields and
	/// public read/write properties are written; read-only properties (computed values) are not.
	/// </summary>
	internal class JsonContractResolver : DefaultContractResolver
	{
		public static readonly Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings
		{
			ContractResolver = new JsonContractResolver()
		};

		protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			JsonNameAttribute name = member.GetCustomAttribute<JsonNameAttribute>();
			if (name != null)
			{
				property.PropertyName = name.Name;
			}
			PropertyInfo info = member as PropertyInfo;
			if (member.IsDefined(typeof(JsonIgnoreAttribute)) || (info != null && !info.CanWrite))
			{
				property.Ignored = true;
			}
			return property;
		}
	}
}
