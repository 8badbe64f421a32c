using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Graph;
using DEMOneDriveLib;

namespace OneDriveSync
{
    /// <summary>
    /// Uploads log files to the logs root, or profile archives from the local profile store to the
    /// archive root, each archive framed with the header and footer that the download side checks.
    /// A file that still fails after the retries makes the run throw, which exits with 200.
    /// </summary>
    class Upload : DEMGraphClient
    {
        private string file;
        private bool isLog;
        public Upload(string file, bool isLog) : base(file, false)
        {
            this.file = file;
            this.isLog = isLog;
        }
        /// <summary>
        /// Uploads the DEM log and the OneDrive download/upload logs, or every archive in the local
        /// profile store except the downloaded files list and the flag files.
        /// </summary>
        public async Task UploadAll()
        {
            bool success = true;
            if (!await IsOneDriveSyncDisabled("upload"))
            {
                if (isLog)
                {
                    if (OneDriveSettings.IsStoreLogsAtOneDrive)
                    {
                        string[] logs = { OneDriveSettings.FlexEngineLogFile, Path.Combine(OneDriveSettings.LogDirectory, downloadLogfile), Path.Combine(OneDriveSettings.LogDirectory, uploadLogfile) };
                        foreach (string log in logs.Where(l => !string.IsNullOrEmpty(l) && File.Exists(l)))
                        {
                            success &= await UploadOneFile(log, DEMLogsRoot + Path.GetFileName(log));
                        }
                    }
                }
                else
                {
                    foreach (FileInfo archive in new DirectoryInfo(OneDriveSettings.LocalProfileStore).AllFilesAndFolders().OfType<FileInfo>())
                    {
                        if (!string.Equals(archive.Name, downloadedFilesList, StringComparison.OrdinalIgnoreCase)
                            && !archive.Name.EndsWith(".flag", StringComparison.OrdinalIgnoreCase))
                        {
                            success &= await UploadArchive(archive.FullName);
                        }
                    }
                }
            }
            Finish(success);
        }
        /// <summary>
        /// Uploads the one file given: a log file, or an archive given by its path (absolute, or
        /// relative to the local profile store).
        /// </summary>
        public async Task UploadFile()
        {
            bool success = true;
            if (!await IsOneDriveSyncDisabled("upload"))
            {
                if (!isLog)
                    success = await UploadArchive(Path.Combine(OneDriveSettings.LocalProfileStore, file));
                else if (OneDriveSettings.IsStoreLogsAtOneDrive)
                    success = await UploadOneFile(file, DEMLogsRoot + Path.GetFileName(file));
            }
            Finish(success);
        }
        /// <summary>
        /// Frames the archive (header, content, footer) in a temp file and uploads it to the same
        /// relative path under the archive root.
        /// </summary>
        private async Task<bool> UploadArchive(string archive)
        {
            string fullName = Path.GetFullPath(archive);
            string store = Path.GetFullPath(OneDriveSettings.LocalProfileStore).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string relative = fullName.StartsWith(store, StringComparison.OrdinalIgnoreCase) ? fullName.Substring(store.Length) : Path.GetFileName(fullName);
            string tempFile = Utilities.GetTempFile(DEMTempFolder);
            try
            {
                var headerFooter = new FileObfuscator().PrepareHeaderFooter(Path.GetFileName(fullName), new FileInfo(fullName).Length);
                using (FileStream framed = new FileStream(tempFile, FileMode.Create))
                {
                    framed.Write(headerFooter.Item1, 0, headerFooter.Item1.Length);
                    using (FileStream content = File.OpenRead(fullName))
                    {
                        content.CopyTo(framed);
                    }
                    framed.Write(headerFooter.Item2, 0, headerFooter.Item2.Length);
                }
                return await UploadOneFile(tempFile, DEMArchiveRoot + relative.Replace(Path.DirectorySeparatorChar, '/'));
            }
            catch (Exception ex)
            {
                logger.LogException(ex, "Exception while preparing archive '{0}'", archive);
                return false;
            }
            finally
            {
                File.Delete(tempFile);
            }
        }
        /// <summary>
        /// Uploads one local file to the given path under the app folder, retrying after a delay.
        /// A DEM log is deleted after its upload when DeleteLogsAfterUpload is set.
        /// </summary>
        private async Task<bool> UploadOneFile(string localFile, string remotePath)
        {
            for (int retry = 0; retry < OneDriveSettings.MaxUploadRetry; retry++)
            {
                if (retry > 0)
                    await Task.Delay(OneDriveSettings.UploadRetryDelay).ConfigureAwait(false);
                try
                {
                    DateTime startTime = DateTime.Now;
                    using (FileStream stream = File.OpenRead(localFile))
                    {
                        await graphClient.Me.Drive.Special["approot"].ItemWithPath(Uri.EscapeUriString(remotePath)).Content.Request().PutAsync<DriveItem>(stream);
                    }
                    logger.LogInfo("Uploading '{0}' took {1} ms", remotePath, Utilities.GetElapsed(startTime));
                    string name = Path.GetFileName(localFile);
                    if (isLog && OneDriveSettings.DeleteLogsAfterUpload
                        && !string.Equals(name, downloadLogfile, StringComparison.OrdinalIgnoreCase)
                        && !string.Equals(name, uploadLogfile, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(localFile);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    logger.LogException(ex, "Exception while uploading '{0}', retry count {1}", remotePath, retry);
                }
            }
            logger.LogError("Failed to upload '{0}'", remotePath);
            return false;
        }
        /// <summary>
        /// Merges this run's log into the upload log; a failed upload is raised for the exit code.
        /// </summary>
        private void Finish(bool success)
        {
            logger.LogInfo("Done");
            logger.Close();
            logger.CombineLogFiles(this.uploadLogfile, this.OneDriveSettings.LogDirectory, this.OneDriveSettings.MaxOneDriveLogFileSize);
            if (!success)
                throw new IOException("One or more files failed to upload");
        }
    }
}
