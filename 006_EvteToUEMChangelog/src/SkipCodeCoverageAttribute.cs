/*
 * Marker attribute, allowed once per class, struct, constructor, method, property or event and not
 * inherited, that flags code to be left out of coverage measurement.
 */
using System;

namespace Renvivan.DEM.Changelog
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
	public sealed class SkipCodeCoverageAttribute : Attribute
	{
		public SkipCodeCoverageAttribute()
		{
		}
	}
}
