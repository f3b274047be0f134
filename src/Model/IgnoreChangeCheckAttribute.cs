using System;

namespace ValviNia.Model
{
	/// <summary>
	/// Leaves a field out of Observable's change check, so changing it alone triggers no save.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class IgnoreChangeCheckAttribute : Attribute
	{
	}
}
