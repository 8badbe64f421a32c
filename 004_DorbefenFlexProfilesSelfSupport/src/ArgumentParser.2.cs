/*
 * Scans the command-line arguments once, in the constructor, for a tray switch and a language
 * value, and exposes both as read-only properties. Arguments that match neither are ignored, and a
 * later language argument overwrites an earlier one.
 */
namespace Dorbefen.FlexProfiles.SelfSupport
{
    public class ArgumentParser
    {
        public bool TrayMode { get; private set; }
        public string CultureName { get; private set; }

        public ArgumentParser(string[] arguments)
        {
            // Search for an argument starting with -tray or /tray and one starting with -lang= or /lang=
            foreach (string arg in arguments)
            {
                // A length above 4 lets '-tray' (5 characters) through.
                if (arg.Length > 4)
                {
                    if (arg[0] == '-' || arg[0] == '/')
                    {
                        if (string.Compare(arg.Substring(1), "tray", System.StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            TrayMode = true;
                        }
                        else if ((arg.Length > 7) &&
                            (string.Compare(arg.Substring(1, 4), "lang", System.StringComparison.CurrentCultureIgnoreCase) == 0))
                        {
                            // Keeps everything from index 6 on, so '-lang=de-DE' gives 'de-DE';
                            // the length test above leaves at least two characters.
                            CultureName = arg.Substring(6);
                        }
                    }
                }
            }
        }
    }
}
