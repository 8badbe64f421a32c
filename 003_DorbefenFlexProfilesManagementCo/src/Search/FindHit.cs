namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    using System;

    /// <summary>
    /// Helper class to find the match index of a given query
    /// </summary>
    public static class FindHit
    {
        /// <summary>
        /// Wrapper class to find the match index of a given query
        /// Returns true if a match is found
        /// </summary>
        public static bool Find(string searchText, string line, bool matchCase = false, bool matchWholeWord = false)
        {
            var index = FindPos(searchText, line, matchCase, matchWholeWord);
            return index == -1 ? false : true;
        }

        /// <summary>
        /// Helper class to find the match index of a given query
        /// Returns -1 if no match found
        /// </summary>
        public static int FindPos(string searchText, string line, bool matchCase = false, bool matchWholeWord = false)
        {
            // Culture-invariant comparison keeps results the same regardless of the machine's
            // regional settings.
            var stringComparison = matchCase ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;

            // Executes search if no match wholeword
            int index = line.IndexOf(searchText, stringComparison);

            // Performs manual search if match wholeword is set
            if (matchWholeWord && index != -1)
            {
                // An empty search text would match at index 0 everywhere, so whole-word mode
                // rejects it outright.
                int searchTextLength = searchText.Length;
                if (searchTextLength < 1)
                {
                    return -1;
                }

                // Boundaries are only required on sides where the query itself starts or ends with
                // a letter or digit, so "-x" can match inside "a-x".
                bool needLeft = char.IsLetterOrDigit(searchText[0]);
                bool needRight = char.IsLetterOrDigit(searchText[searchTextLength - 1]);

                do
                {
                    // Index 0 and end of line count as word boundaries, e.g. "cat" matches in "cat
                    // food" but not in "concat".
                    if (!needLeft || index == 0 || !char.IsLetterOrDigit(line, index - 1))
                    {
                        int ix2 = index + searchTextLength;
                        if (!needRight || ix2 == line.Length || !char.IsLetterOrDigit(line, ix2))
                        {
                            return index;
                        }
                    }

                    // Restarting one character later allows overlapping candidates to be tried,
                    // e.g. "aa" in "aaa ".
                    index = line.IndexOf(searchText, index + 1, stringComparison);
                } while (index != -1);

                // No match found
                return -1;
            }
            else
            {
                return index;
            }
        }
    }
}
