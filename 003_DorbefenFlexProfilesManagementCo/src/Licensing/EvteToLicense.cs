/*
 * Validates a license serial through the FlexZip COM object and records the outcome in a
 * LicenseEvaluationResult. The constructor calls ValidateSerial and turns a COMException into log
 * text. ProcessValidationLog then stores that log, trimmed to a single tagged message where
 * possible.
 */
using System;

namespace Dorbefen.FlexProfiles.ManagementConsole.Licensing
{
    public class EvteToLicense
    {
        private readonly LicenseEvaluationResult evaluationResult;

        public static void Evaluate(LicenseEvaluationResult evaluationResult, string serial)
        {
            // The instance is discarded, because the constructor writes its whole result into
            // evaluationResult.
            new EvteToLicense(evaluationResult, serial);
        }

        public static bool IsValidSerial(string serial)
        {
            if (PredefinedSettings.FlexZip.SupportsIFlexProfilesUem)
            {
                try
                {
                    PredefinedSettings.FlexZip.ValidateSerial(serial);
                    // Only a thrown exception makes a serial invalid here, since the returned log
                    // text is ignored.
                    return true;
                }
                catch
                {
                }
            }
            return false;
        }

        public EvteToLicense(LicenseEvaluationResult evaluationResult, string serial)
        {
            this.evaluationResult = evaluationResult;

            if (PredefinedSettings.FlexZip.SupportsIFlexProfilesUem)
            {
                string log;

                try
                {
                    log = PredefinedSettings.FlexZip.ValidateSerial(serial);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // This one error code keeps its plain message, while every other code gets its
                    // hex value added to the message.
                    if (ex.ErrorCode == -2147024810)
                        log = ex.Message;
                    else
                        log = string.Format("COM error 0x{0:X}: '{1}'", ex.ErrorCode, ex.Message);
                }
                ProcessValidationLog(log);
            }
            else
            {
                evaluationResult.Set("COM interface not available. Please repair the installation.", true);
            }
        }

        private void ProcessValidationLog(string log)
        {
            string[] lines = log.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // The whole log is stored as an error by default, and it stays that way when the log
            // has several lines or no recognized tag.
            evaluationResult.Set(log, true);
            if (lines.Length == 1)
            {
                string line = lines[0];
                // A match needs the 7-character tag, a separator at index 7 and text from index 8.
                // For example, "[INFO ] Perpetual license installed" becomes "Perpetual license
                // installed." with isError false.
                if (line.Length > 8)
                {
                    string tag = line.Substring(0, 7);
                    if (tag == "[FATAL]" || tag == "[WARN ]" || tag == "[INFO ]")
                    {
                        bool isError = true;
                        if (line == "[INFO ] Perpetual license installed" || line.StartsWith("[INFO ] License expires on "))
                        {
                            isError = false;
                        }
                        evaluationResult.Set(line.Substring(8) + ".", isError);
                    }
                }
            }
        }
    }
}
