// Stand-in for Zenject 5's injection attributes and InjectSources.
using System;

namespace Zenject
{
	/// <summary>
	/// The attributes only carry Id, Optional and Source for the container to read, and
	/// InjectOptional sets Optional on construction.
	/// </summary>
	public enum InjectSources
	{
		Any,
		Local,
		Parent,
		AnyParent,
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Constructor)]
	public abstract class InjectAttributeBase : Attribute
	{
		public object Id { get; set; }
		public bool Optional { get; set; }
		public InjectSources Source { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Constructor)]
	public class InjectAttribute : InjectAttributeBase
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
	public class InjectOptionalAttribute : InjectAttributeBase
	{
		public InjectOptionalAttribute()
		{
			Optional = true;
		}
	}
}
