// Stand-in for EasyEditor's [Inspector] attribute (editor package): marks methods the editor shows as buttons.
using System;

namespace EasyEditor
{
	[AttributeUsage(AttributeTargets.Method)]
	public class InspectorAttribute : Attribute
	{
	}
}
