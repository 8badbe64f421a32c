/*
 * Holds the outcome of importing one ADMX file and its ADML. The two-path constructor marks
 * success, and the three-argument one marks failure with a reason.
 */
namespace Dorbefen.FlexProfiles.AdmX.Model
{
    public class ImportResult
    {
        public ImportResult(string admX, string admL)
        {
            Success = true;
            AdmX = admX;
            AdmL = admL;
        }
        public ImportResult(string admX, string admL, string reason)
        {
            Success = false;
            Reason = reason;
            AdmX = admX;
            AdmL = admL;
        }
        public bool Success { get; set; }
        
        /// <summary>
        /// No constructor sets these, so both start false.
        /// </summary>
        public bool Cancelled { get; set; }
        public bool Skipped { get; set; }
        public string Reason { get; set; }

        public string AdmX { get; private set; }
        public string AdmL { get; private set; }
    }
}
