/*
 * Checks a license serial through FlexZip.ValidateSerial and stores a message and a
 * needs-attention flag in a LicenseEvaluationResult. The constructor does all the work, and
 * Evaluate just runs it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml.XPath;
using Dorbefen.FlexProfiles.ManagementConsole.PredefinedSettings;

namespace Dorbefen.FlexProfiles.ManagementConsole.Licensing
{
    public class RenvivanLicense
    {
        public static void Evaluate(LicenseEvaluationResult evaluationResult, string serial)
        {
            new RenvivanLicense(evaluationResult, serial);
        }

        /// <summary>
        /// A serial counts as valid only if the interface is available and ValidateSerial returns
        /// without throwing; any exception yields false.
        /// </summary>
        public static bool IsValidSerial(string serial)
        {
            if (FlexZip.SupportsIFlexProfilesUem)
            {
                try
                {
                    FlexZip.ValidateSerial(serial);
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }

        private readonly LicenseEvaluationResult evaluationResult;

        public RenvivanLicense(LicenseEvaluationResult evaluationResult, string serial)
        {
            this.evaluationResult = evaluationResult;

            if (FlexZip.SupportsIFlexProfilesUem)
            {
                string log;
                try
                {
                    log = FlexZip.ValidateSerial(serial);
                }
                catch (COMException ex)
                {
                    // For this one error code the COM message itself is treated as the log; other
                    // COM errors get their code prefixed, and non-COM exceptions are not caught.
                    if ((uint)ex.ErrorCode == 0x80070056)
                    {
                        log = ex.Message;
                    }
                    else
                    {
                        log = $"COM error 0x{ex.ErrorCode:X}: '{ex.Message}'";
                    }
                }

                ProcessValidationLog(log);
            }
            else
            {
                evaluationResult.Set("COM interface not available. Please repair the installation.", true);
                return;
            }
        }

        private void ProcessValidationLog(string log)
        {
            var lines = log.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // The raw log is stored first as a needs-attention result and stays there unless the
            // single-line form below is recognised.
            evaluationResult.Set(log, true); // in case the log content format changes
            // The first 7 characters are the bracketed severity and index 7 is a space, so Length
            // > 8 keeps Substring(8) non-empty. For example, "[INFO ] Perpetual license installed"
            // becomes "Perpetual license installed." with requiresAttention false. Multi-line logs
            // keep the raw text.
            if (lines.Length == 1 && lines[0].Length > 8)
            {
                var severity = lines[0].Substring(0, 7);
                if (severity == "[FATAL]" || severity == "[WARN ]" || severity == "[INFO ]")
                {
                    var requiresAttention = true;
                    if (lines[0] == "[INFO ] Perpetual license installed"
                        || lines[0].StartsWith("[INFO ] License expires on "))
                    {
                        requiresAttention = false;
                    }
                    evaluationResult.Set(lines[0].Substring(8) + ".", requiresAttention);
                }
            }
        }
    }
}
