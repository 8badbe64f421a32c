using System;
using System.IO;

namespace DEMOneDriveLib
{
    /// <summary>
    /// This extension enumerates files before folders, depth-first. Each folder is yielded before
    /// its contents.
    /// </summary>
    public static class EnumerateArchives
    {
        public static System.Collections.Generic.IEnumerable<System.IO.FileSystemInfo> AllFilesAndFolders(this DirectoryInfo dir)
        {
            foreach (var file in dir.GetFiles())
                yield return file;
            foreach (var d in dir.GetDirectories())
            {
                yield return d;
                // Each level uses a nested iterator, so deep trees cost one iterator per level.
                foreach (var x in AllFilesAndFolders(d))
                    yield return x;
            }
        }
    }

    /// <summary>
    /// This is OneDriveSync utilities class.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Max retry for temp file creation
        /// </summary>
        private static int MAX_TEMPFILE_RETRY = 10;

        /// <summary>
        /// Forms the temp file path. 
        /// </summary>
        /// <param name="folder">string</param>
        /// <returns>Temp file name with path</returns>
        public static string GetTempFile(string folder)
        {
            int retry = 0;
            String tempFile = String.Empty;
            try
            {
                if (String.IsNullOrEmpty(folder))
                {
                    folder = Path.GetTempPath();
                }
                // Up to MAX_TEMPFILE_RETRY random names are tried. The file is not created, so
                // another writer can still claim the name before it is used.
                while (++retry <= MAX_TEMPFILE_RETRY)
                {
                    try
                    {
                        string tempName = Path.GetRandomFileName();
                        tempFile = Path.Combine(folder, tempName);
                        if (!File.Exists(tempFile))
                        {
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                if (retry > MAX_TEMPFILE_RETRY)
                {
                    // An empty string means no free name was found. Callers that combine it as a
                    // path will then fail.
                    return String.Empty;
                }
            }
            catch
            {
            }
            return tempFile;
        }

        /// <summary>
        /// Appends data from sourceFile to the end of destFile.
        /// </summary>
        /// <param name="sourceFile">string</param>
        /// <param name="destFile">string</param>
        /// <returns>True if successfully appended</returns>
        public static bool CombineFiles(string sourceFile, string destFile)
        {
            try
            {
                // The reader detects the encoding from a byte order mark. The writer appends as
                // UTF-8 without a BOM.
                using (StreamReader reader = new StreamReader(sourceFile, true))
                {
                    using (StreamWriter writer = new StreamWriter(destFile, true))
                    {
                        while (!reader.EndOfStream)
                        {
                            // Copying line by line makes sure the output ends with a newline and
                            // normalizes line endings to CRLF.
                            writer.WriteLine(reader.ReadLine());
                        }
                    };
                };
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Combine two log files. 
        /// Throw away destination log file if it goes beyond max size,
        /// A second log file will be created by the subsequent call. 
        /// </summary>
        /// <param name="sourceFile">Source log file</param>
        /// <param name="destFile">Destination log file</param>
        /// <param name="maxFileSize">Max size of the destination log file (0 means no limit)</param>
        /// <returns>True if successfully combined</returns>
        public static bool CombineFiles(string sourceFile, string destFile, long maxFileSize)
        {
            long destSize = 0;
            try
            {
                destSize = new FileInfo(destFile).Length;
            }
            catch (Exception)
            {
            }
            long sourceSize = 0;
            try
            {
                sourceSize = new FileInfo(sourceFile).Length;
            }
            catch (Exception)
            {
            }
            
            try
            {
                // Missing or empty files count as size 0, so when there is nothing to merge, false
                // is returned and nothing is touched.
                if (sourceSize + destSize <= 0)
                    return false;
                
                if (maxFileSize > 0 && destSize + sourceSize > maxFileSize)
                {
                    // When the limit is exceeded, the old destination is discarded and the source
                    // becomes the new file, so no older content is kept.
                    File.Delete(destFile);
                    File.Move(sourceFile, destFile);
                }
                else
                {
                    // When appending fails, the source is kept and the method still returns true.
                    if (CombineFiles(sourceFile, destFile))
                    {
                        // Done - clear source file
                        File.Delete(sourceFile);
                    }
                }
                return true;
            } 
            catch (Exception)
            {
            }
 
            return false;
        }

        /// <summary>
        /// Gets elapsed time from start time.
        /// </summary>
        /// <param name="startTime">DateTime</param>
        /// <returns>Elapsed time millisecond</returns>
        public static int GetElapsed(DateTime startTime)
        {
            // This uses local time, so a clock or daylight-saving change can make the result wrong
            // or negative. The cast overflows after about 24.8 days.
            return (int)((DateTime.Now - startTime).TotalMilliseconds);
        }
    }
}
