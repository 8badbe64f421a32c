/*
 * Turns a license evaluation log into display paragraphs and writes, copies or deletes the license
 * file. ParseLicenseEvaluationLog splits the log into lines and rewrites each one with two regex
 * passes. SaveKey and CopyLicenseFile both go through HandleLicenseFile, which creates the target
 * directory, runs the action, and turns any exception into an errorAction message and a None
 * result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace Dorbefen.FlexProfiles.ManagementConsole.Licensing
{
    public static class LicenseUtils
    {
        /// <summary>
        /// The lookahead matches " -- " only before that phrase and leaves the phrase in place.
        /// </summary>
        private static string DashDashPattern = @" -- (?=Renvivan Dynamic Environment Manager will stop working )";

        /// <summary>
        /// Matches a yyyy-MM-dd date only at the very end of the line, just before the final
        /// period.
        /// </summary>
        private static string DatePattern = @" on (?<date>\d{4}-\d{2}-\d{2})\.$";

        /// <summary>
        /// Empty lines are dropped by the split, so the list may hold fewer entries than the log
        /// has line breaks.
        /// </summary>
        public static List<string> ParseLicenseEvaluationLog(string licenseEvaluationLog)
        {
            var lines = licenseEvaluationLog.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var paragraphs = new List<string>(lines.Length);
            foreach (var line in lines)
            {
                var logLine = line;
                HandleDashDash(ref logLine);
                HandleYYYYMMDD(ref logLine);
                paragraphs.Add(logLine);
            }
            return paragraphs;
        }

        private static void HandleDashDash(ref string logLine)
        {
            if (logLine.StartsWith("License expired "))
            {
                // "License expired X -- Renvivan ... will stop working ..." becomes "License
                // expired X. Renvivan ... will stop working ...".
                logLine = Regex.Replace(logLine, DashDashPattern, ". ");
            }
        }

        private static void HandleYYYYMMDD(ref string logLine)
        {
            // A parseable date is rewritten as the current culture's long date form, and anything
            // TryParseExact rejects is kept as matched.
            logLine = Regex.Replace(logLine, DatePattern,
                match => DateTime.TryParseExact(match.Groups["date"].Value, @"yyyy\-MM\-dd", CultureInfo.InvariantCulture,
                             DateTimeStyles.None, out var dt)
                    ? string.Format(CultureInfo.CurrentCulture, " on {0:D}.", dt)
                    : match.Value);
        }

        public static DialogResult SaveKey(string licenseFilePath, string key, Action<string> errorAction)
        {
            return HandleLicenseFile(licenseFilePath, errorAction, "saving license key", () =>
            {
                var xml = new XmlDocument() { XmlResolver = null };
                // Builds a new document holding only the license setting with the key inserted as
                // given, and this replaces whatever the file held before.
                xml.LoadXml($"<agentConfiguration><setting type='license' key='{key}' /></agentConfiguration>");
                Utilities.SaveWithUtf8BOM(xml, licenseFilePath);
            });
        }

        public static bool CopyLicenseFile(string licenseFilePath, string licenseFileToCopy, Action<string> errorAction)
        {
            return HandleLicenseFile(licenseFilePath, errorAction, "copying license file", () =>
            {
                // The final true lets the copy overwrite an existing license file.
                File.Copy(licenseFileToCopy, licenseFilePath, true);
            }) == DialogResult.OK;
        }

        private static DialogResult HandleLicenseFile(string licenseFilePath, Action<string> errorAction, string errorLabel, Action licenseAction)
        {
            try
            {
                var directory = Path.GetDirectoryName(licenseFilePath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // DialogResult.OK => success
                licenseAction();
                return DialogResult.OK;
            }
            catch (Exception ex1)
            {
                // Every exception ends here and the method returns None, which the dialog uses to
                // stay open.
                errorAction($"Error {errorLabel}:\r\n\r\n{ex1.Message}");
            }
            return DialogResult.None;
        }

        public static bool RemoveLicenseFile(string licenseFilePath, Action<string> errorAction)
        {
            try
            {
                // File.Delete does not throw when the file is already absent, so that case counts
                // as success.
                File.Delete(licenseFilePath);
                return true;
            }
            catch (Exception ex2)
            {
                errorAction($"Error deleting license file:\r\n\r\n{ex2.Message}");
            }
            return false;
        }
    }
}
