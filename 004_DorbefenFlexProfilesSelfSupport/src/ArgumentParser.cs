/*
 * Reads command-line switches that start with '-' or '/' and are longer than four characters. A
 * "tray" switch sets TrayMode and a "lang" switch sets CultureName; all other arguments are
 * ignored.
 */
using System;
using System.Linq;

namespace Dorbefen.FlexProfiles.SelfSupport
{
    public class ArgumentParser
    {
        public bool TrayMode { get; private set; }
        public string CultureName { get; private set; }

        public ArgumentParser(string[] arguments)
        {
            foreach (
                var argument in
                    arguments.Where(argument => argument.Length > 4 && (argument[0] == '-' || argument[0] == '/')))
            {
                if (string.Compare(argument.Substring(1), "tray", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    this.TrayMode = true;
                }
                else if (
                    (argument.Length > 7)
                    && (string.Compare(argument.Substring(1, 4), "lang", StringComparison.CurrentCultureIgnoreCase) == 0)
                    )
                {
                    // Skips the separator after "lang", so "-lang:de" gives "de". The length check
                    // above leaves at least two characters, and a later lang switch overwrites an
                    // earlier one.
                    this.CultureName = argument.Substring(6);
                }
            }
        }
    }
}
