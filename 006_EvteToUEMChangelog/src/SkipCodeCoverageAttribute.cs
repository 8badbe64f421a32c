using System;

namespace EvteTo.UEM.Changelog
{
	/// <summary>
	/// This is a marker attribute with no behaviour. It only flags types and members for exclusion
	/// from coverage reports.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
	internal sealed class SkipCodeCoverageAttribute : Attribute
	{
		public SkipCodeCoverageAttribute()
		{
		}
	}
}
