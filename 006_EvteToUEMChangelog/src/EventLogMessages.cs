/*
 * Event log source name, category and instance ids for changelog entries: one enabled/disabled
 * pair, followed by consecutive ids for each change event.
 */
namespace Renvivan.DEM.Changelog
{
	[SkipCodeCoverage]
	internal sealed class EventlogMessages
	{
		/// <summary>
		/// EventLogger writes entries only when a source with this name is already registered.
		/// </summary>
		internal const string EventLogSourceName = "Dorbefen Flex+";

		internal const int CATEGORY_CHANGELOG = 7;

		/// <summary>
		/// Passed as the EventInstance id, so it has to match the message resources registered for
		/// the source.
		/// </summary>
		internal const long CHANGELOG_LOGGING_ENABLED = 1073758208L;

		internal const long CHANGELOG_LOGGING_DISABLED = 1073758209L;

		internal const long CHANGELOG_FILE_CREATED = 1073758224L;

		internal const long CHANGELOG_FILE_UPDATED = 1073758225L;

		internal const long CHANGELOG_FILE_DOWNLOADED = 1073758226L;

		internal const long CHANGELOG_FILE_EXPORTED = 1073758227L;

		internal const long CHANGELOG_FILE_IMPORTED = 1073758228L;

		internal const long CHANGELOG_FILE_DELETED = 1073758229L;

		internal const long CHANGELOG_FILE_RETIRED = 1073758230L;

		internal const long CHANGELOG_FILE_REVIVED = 1073758231L;

		internal const long CHANGELOG_FILE_DISABLED = 1073758232L;

		internal const long CHANGELOG_FILE_ENABLED = 1073758233L;

		internal const long CHANGELOG_FILE_RENAMED = 1073758234L;

		internal const long CHANGELOG_FILE_INSTALLED = 1073758235L;
	}
}
