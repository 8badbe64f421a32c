/*
 * Holds the options of one search, set only through one of two constructors: a text search (text,
 * regex, case, whole-word, scope, target) or a version-history search (scope, user, date range).
 * IsVersionHistorySearch records which constructor ran, and properties belonging to the other kind
 * keep their defaults.
 */
namespace Dorbefen.FlexProfiles.ManagementConsole.Search
{
    using System;

    /// <summary>
    /// Contains detected search options
    /// </summary>
    internal class SearchConfiguration
    {
        public Settings Settings { get; private set; }
        public LockDown LockDown { get; private set; }
        public string SearchText { get; private set; }
        public bool IsRegex { get; private set; }
        public bool MatchCase { get; private set; }
        public bool MatchWholeWordOnly { get; private set; }
        public string Scope { get; private set; }
        public string SearchIn { get; private set; }

        /// <summary>
        /// Set only by the version-history constructor and null for text searches.
        /// </summary>
        public string User { get; private set; }
        /// <summary>
        /// Both dates stay at DateTime.MinValue for text searches, and the constructor does not
        /// check that FromDate precedes ToDate.
        /// </summary>
        public DateTime FromDate { get; private set; }
        public DateTime ToDate { get; private set; }

        public bool IsVersionHistorySearch { get; private set; }

        public SearchConfiguration(
            Settings settings,
            LockDown lockDown,
            string searchText,
            bool isRegex,
            bool matchCase,
            bool matchWholeWordOnly,
            string scope,
            string searchIn)
        {
            Settings = settings;
            LockDown = lockDown;
            SearchText = searchText;
            IsRegex = isRegex;
            MatchCase = matchCase;
            MatchWholeWordOnly = matchWholeWordOnly;
            Scope = scope;
            SearchIn = searchIn;

            IsVersionHistorySearch = false;
        }

        public SearchConfiguration(
            Settings settings,
            LockDown lockDown,
            string scope,
            string user,
            DateTime fromDate,
            DateTime toDate)
        {
            Settings = settings;
            LockDown = lockDown;
            Scope = scope;
            User = user;
            FromDate = fromDate;
            ToDate = toDate;

            // SearchText stays null and the text flags stay false here, so readers should check
            // this flag before using them.
            IsVersionHistorySearch = true;
        }
    }
}
