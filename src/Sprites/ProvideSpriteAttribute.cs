/*
 * Marker attribute with no members that may only be placed on enums.
 */
using System;

namespace ValviNia.Sprites
{
	[AttributeUsage(AttributeTargets.Enum)]
	public class ProvideSpriteAttribute : Attribute
	{
	}
}
