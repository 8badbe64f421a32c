/*
 * Declares an empty marker attribute, applied at most once per class, struct, constructor, method,
 * property or event, and not inherited.
 */
#pragma warning disable 1591 

using System;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
    internal sealed class SkipCodeCoverageAttribute : Attribute
    {
    }
}
