using System;
using System.Collections.Generic;

namespace Dorbefen.FlexProfiles.AdmX.Model
{
    /// <summary>
    /// Represents a block of locations that a policy definition element can be associated
    /// with.
    /// </summary>
    public class Locations
    {
        static List<string> _gpoLocations;
        static Locations()
        {
            // The "standard" locations.
            _gpoLocations = new List<string>();
            // Key prefixes are matched case-insensitively against these three roots.
            _gpoLocations.Add("Software\\Policies");
            _gpoLocations.Add("Software\\Microsoft\\Windows\\CurrentVersion\\Policies");
            _gpoLocations.Add("System\\CurrentControlSet");
        }
        /// <summary>
        /// Check whether the supplied registry key is supported by the GPP parser.
        /// </summary>
        public static bool IsGpoLocation(string location)
        {
            foreach (var loc in _gpoLocations)
            {
                // This is a plain string prefix test, so a key like "Software\PoliciesX" also
                // matches.
                if (location.StartsWith(loc, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
