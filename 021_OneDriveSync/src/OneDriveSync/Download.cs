/*
 * Downloads every file found under the archive folder, and optionally the logs folder, of the
 * OneDrive app root into local folders. DownloadAll walks folders breadth-first on the calling
 * thread through EnumerateFolderItems. That method pushes subfolders onto folderQueue and files
 * onto downloadInfoQueue. A pool of worker threads starts after the first folder is enumerated;
 * the workers pull from downloadInfoQueue and run DownloadOneFileWithRetry and PostDownloadProcess
 * for each file. listLock guards downloadInfoQueue, downloadedFiles and exitDownload, and
 * downloadEvent wakes idle workers. When enumeration ends, ExitDownload lets the workers drain the
 * queue and stop, and DownloadAll joins them before saving the list of downloaded archive files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Graph;
using DEMOneDriveLib;

namespace OneDriveSync
{
    class Download : DEMGraphClient
    {
        /// <summary>
        /// Folders still to enumerate, as paths relative to the app root; filled by
        /// EnumerateFolderItems, drained by DownloadAll and emptied by ExitDownload.
        /// </summary>
        private Queue<string> folderQueue;
        /// <summary>
        /// Files waiting for a worker; enqueued by EnumerateFolderItems and dequeued by
        /// DownloadWorkerThread, both under listLock.
        /// </summary>
        private Queue<DownloadInformation> downloadInfoQueue;
        /// <summary>
        /// Relative paths, joined with Path.Combine and compared case-insensitively, of archive
        /// files queued for download. Workers remove a path when its download fails, and what is
        /// left is written out by SaveDownloadedFilesList.
        /// </summary>
        private HashSet<string> downloadedFiles;
        /// <summary>
        /// Started workers; a non-empty queue also tells DownloadAll that the pool already exists.
        /// </summary>
        private Queue<Thread> workerThreadQueue;
        readonly private object listLock;
        /// <summary>
        /// Set whenever a file is queued. Workers reset it when they find the queue empty, so they
        /// block until the next Set or their 5-second wait timeout.
        /// </summary>
        private ManualResetEvent downloadEvent;
        /// <summary>
        /// Read by workers under listLock: once it is set and the queue is empty, they leave their
        /// loop.
        /// </summary>
        private bool exitDownload;
        /// <summary>
        /// fileCount and totalSize count files queued by enumeration, not files that downloaded
        /// successfully; they are updated only in EnumerateFolderItems.
        /// </summary>
        private int fileCount;
        private long totalSize;
        public Download() : base(string.Empty, true)
        {
            folderQueue = new Queue<string>();
            workerThreadQueue = new Queue<Thread>();
            downloadInfoQueue = new Queue<DownloadInformation>();
            downloadEvent = new ManualResetEvent(false);
            listLock = new object();
            downloadedFiles = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            exitDownload = false;
            fileCount = 0;
            totalSize = 0;
        }
        /// <summary>
        /// Downloads one file to a temp file through a fresh DownloadHelper, then hands it to
        /// PostDownloadProcess. Each chunk size from MaxDownloadChunkSizeList gets up to
        /// MaxDownloadRetry attempts, each resuming from the helper's Offset; the next size is
        /// tried only if the file is still incomplete. Returns false if the header check fails or
        /// the download stays incomplete. It also returns false if an exception escapes, in which
        /// case the temp file is deleted.
        /// </summary>
        private async Task<bool> DownloadOneFileWithRetry(DownloadInformation downloadInfo)
        {
            string fileDownloadLogName = "Download_";
            // Converts dir from '/'-separated to backslash-separated and builds the per-file log
            // name from its parts; e.g. dir "/a/b" and file "x.zip" give dir a\b and log name
            // "Download_a-b-x.zip.log".
            if (!string.IsNullOrEmpty(downloadInfo.dir))
            {
                string dirUpdated = string.Empty;
                string[] allDir = downloadInfo.dir.Split(new char[] { '/' });
                foreach (string dir in allDir)
                {
                    if (!string.IsNullOrEmpty(dir))
                    {
                        if (string.IsNullOrEmpty(dirUpdated))
                            dirUpdated = dir;
                        else
                            dirUpdated += @"\" + dir;

                        fileDownloadLogName += dir + "-";
                    }
                }
                // A dir made only of slashes, such as "/", is left unchanged.
                if (!string.IsNullOrEmpty(dirUpdated))
                {
                    // Written back into the shared DownloadInformation, so the worker and
                    // GetFlagFileName later build their paths from this converted form.
                    downloadInfo.dir = dirUpdated;
                }
            }

            fileDownloadLogName += downloadInfo.fileName + ".log";

            // The per-file log goes under the Temp subfolder of LogDirectory; the using block
            // disposes it whether the download returns or throws.
            FileLogger fileDownloadLogger = new FileLogger(Path.Combine(OneDriveSettings.LogDirectory, "Temp", fileDownloadLogName), OneDriveSettings.LogLevel);
            DownloadHelper downloadHelper = new DownloadHelper(downloadInfo, fileDownloadLogger, OneDriveSettings, DEMTempFolder);
            using (fileDownloadLogger)
            {
                try
                {
                    DateTime startTime = DateTime.Now;
                    fileDownloadLogger.LogInfo("Downloading file '{0}'", Path.Combine(downloadInfo.dir, downloadInfo.fileName));

                    // At this point isInvalidfile is still false, so this only rejects a file too
                    // small to hold the header and footer, before any request is made.
                    if (!downloadHelper.IsDEMFile())
                        return false;
                    foreach (int chunkSize in OneDriveSettings.MaxDownloadChunkSizeList)
                    {
                        if (downloadHelper.IsDownloadComplete())
                            break;
                        // A non-zero Offset here means an earlier chunk size left the file
                        // incomplete, so the delay grows by 1.6 before resuming with the next
                        // size; e.g. 1000 ms becomes 1600 ms.
                        if (downloadHelper.Offset != 0)
                        {
                            fileDownloadLogger.LogInfo("Resuming download from offset {0} with chunk size {1}", downloadHelper.Offset, chunkSize);
                            downloadHelper.DownloadDelay = (int)(downloadHelper.DownloadDelay * 1.6); ;
                            await Task.Delay(downloadHelper.DownloadDelay).ConfigureAwait(false);
                        }
                        for (int retry = 0; (retry < OneDriveSettings.MaxDownloadRetry) && !downloadHelper.IsDownloadComplete(); retry++)
                        {
                            // Stops as soon as DownloadHelper has rejected the header; in that
                            // case IsDEMFile also deletes the temp file.
                            if (!downloadHelper.IsDEMFile())
                                return false;
                            // Each retry after the first backs off by a factor of 1.3, e.g. 1000,
                            // 1300, 1690 ms. The same DownloadDelay keeps growing across chunk
                            // sizes.
                            if (retry > 0)
                            {
                                downloadHelper.DownloadDelay = (int)(downloadHelper.DownloadDelay * 1.3);
                                await Task.Delay(downloadHelper.DownloadDelay).ConfigureAwait(false);
                                fileDownloadLogger.LogInfo("Retrying download from offset {0} with chunk size {1}, retry count {2}", downloadHelper.Offset, chunkSize, retry);
                            }
                            try
                            {
                                // DownloadOneFile catches most of its own errors, so progress is
                                // judged by Offset through IsDownloadComplete in the loop
                                // condition.
                                await downloadHelper.DownloadOneFile(chunkSize);
                            }
                            catch (Exception ex)
                            {
                                fileDownloadLogger.LogException(ex, "Exception while downloading file, retry count {0}", retry);
                            }
                        }
                    }
                    // Reached even when every attempt failed; PostDownloadProcess then sees Offset
                    // short of fileSize and returns false.
                    return PostDownloadProcess(downloadHelper, downloadInfo, fileDownloadLogger, Utilities.GetElapsed(startTime));
                }
                catch (Exception e)
                {
                    fileDownloadLogger.LogException(e, "Exception while downloading file");
                    // The partial temp file is removed when the download aborts with an exception.
                    if (File.Exists(downloadHelper.localFullFileName))
                        File.Delete(downloadHelper.localFullFileName);
                }
            }
            return false;
        }
        /// <summary>
        /// Moves a fully downloaded temp file to its final place and returns true; otherwise
        /// returns false. Archive files must pass VerifyFooter, which also strips the footer from
        /// the temp file, and they go under LocalProfileStore plus dir. Log files skip that check.
        /// They go to LogDirectory when named like the download or upload log, and otherwise to the
        /// folder of FlexEngineLogFile. Any existing target is deleted first.
        /// </summary>
        private bool PostDownloadProcess(DownloadHelper downloadHelper, DownloadInformation downloadInfo, FileLogger fileDownloadLogger, int elapsed)
        {
            // Offset counts every byte received, header included, so equality with the remote size
            // means the whole file arrived.
            if (downloadHelper.Offset == downloadInfo.fileSize)
            {
                bool isVerifyFooterPass = false;
                if (downloadInfo.isLogFile)
                {
                    isVerifyFooterPass = true;
                }
                else if (downloadHelper.VerifyFooter())
                {
                    isVerifyFooterPass = true;
                }
                if (isVerifyFooterPass)
                {
                    fileDownloadLogger.LogInfo("Downloading {0} bytes took {1} ms", downloadInfo.fileSize, elapsed);
                    string targetRootFolder = null;
                    if (downloadInfo.isLogFile)
                    {
                        if (string.Equals(downloadInfo.fileName, downloadLogfile, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(downloadInfo.fileName, uploadLogfile, StringComparison.OrdinalIgnoreCase))
                            targetRootFolder = OneDriveSettings.LogDirectory;
                        else
                        {
                            // Without a configured FlexEngineLogFile, other log files have no
                            // target folder, so false is returned.
                            if (string.IsNullOrEmpty(OneDriveSettings.FlexEngineLogFile))
                                return false;
                            targetRootFolder = Path.GetDirectoryName(OneDriveSettings.FlexEngineLogFile);
                        }
                        Directory.CreateDirectory(targetRootFolder);
                    }
                    else
                    {
                        targetRootFolder = OneDriveSettings.LocalProfileStore;
                    }
                    string downloadedFile = null;
                    // dir is empty for log files, because EnumerateFolderItems gives them none.
                    if (downloadInfo.dir.Length > 0)
                    {
                        downloadedFile = Path.Combine(targetRootFolder, downloadInfo.dir, downloadInfo.fileName);
                        Directory.CreateDirectory(Path.Combine(targetRootFolder, downloadInfo.dir));
                    }
                    else
                    {
                        downloadedFile = Path.Combine(targetRootFolder, downloadInfo.fileName);
                    }
                    try
                    {
                        if (File.Exists(downloadedFile))
                        {
                            File.Delete(downloadedFile);
                        }
                    }
                    catch
                    {
                        if (downloadInfo.isLogFile)
                        {
                            File.Move(downloadHelper.localFullFileName, (Path.Combine(OneDriveSettings.LogDirectory, downloadInfo.fileName)));
                            return true;
                        }
                    }
                    File.Move(downloadHelper.localFullFileName, downloadedFile);
                    return true;
                }
            }
            else
            {
                fileDownloadLogger.LogError("Failed to download file '{0}'", downloadInfo.fileName);
            }
            return false;
        }
        /// <summary>
        /// Marks the run as ending under listLock, so workers see the flag together with the queue
        /// state. Pending folders are dropped, but queued files are kept for the workers to finish.
        /// The event is not set here, so an idle worker may need up to its 5-second wait to notice.
        /// </summary>
        private void ExitDownload()
        {
            lock (listLock)
            {
                this.exitDownload = true;
                if (folderQueue.Count > 0)
                    folderQueue.Clear();
            }
        }
        /// <summary>
        /// Empties LocalProfileStore before each run, which also removes flag files and the saved
        /// list from earlier runs. Errors are ignored and the run continues.
        /// </summary>
        private void ClearLocalProfileStore()
        {
            try
            {
                //cleanup any existing PullDir files
                if (Directory.Exists(OneDriveSettings.LocalProfileStore))
                    Directory.Delete(OneDriveSettings.LocalProfileStore, true);
                Directory.CreateDirectory(OneDriveSettings.LocalProfileStore);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs one full download pass and returns false only when a folder cannot be enumerated. A
        /// disabled sync, a worker that outlives MaxWaitDownloadThread and normal completion all
        /// return true. The summary, the downloaded-files list and the log-file merge happen only
        /// on the normal path.
        /// </summary>
        public async Task<bool> DownloadAll()
        {
            DateTime downloadStarted = DateTime.Now;
            DateTime startTime = DateTime.Now;

            logger.LogInfo("Starting download activities{0}", OneDriveSettings.IsIWA ? "" : " (non-ADFS)");
            if (await IsOneDriveSyncDisabled("download"))
            {
                return true;
            }

            logger.LogInfo("Flag file check took {0} ms", Utilities.GetElapsed(startTime));

            startTime = DateTime.Now;
            ClearLocalProfileStore();
            // Raises only the enumerating thread's priority; worker threads are created later with
            // default priority.
            if (Thread.CurrentThread.Priority < ThreadPriority.AboveNormal)
                Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;

            // The logs root is queued first, so files directly in it reach the workers before
            // archive files.
            if (OneDriveSettings.IsStoreLogsAtOneDrive)
                folderQueue.Enqueue(DEMLogsRoot);
            folderQueue.Enqueue(DEMArchiveRoot);

            while (folderQueue.Count > 0)
            {
                string currentFolder = null;
                currentFolder = folderQueue.Dequeue();

                if (!string.IsNullOrEmpty(currentFolder))
                {
                    // A failed enumeration aborts the run. Workers already started are told to
                    // stop but are not joined, so they keep draining queued files.
                    if (!await EnumerateFolderItems(currentFolder))
                    {
                        ExitDownload();
                        return false;
                    }
                    // Workers start only after the first successful enumeration, and only once,
                    // since the pool count never drops to zero before the join loop below.
                    if (workerThreadQueue.Count == 0)
                        CreateWorkerThreads(OneDriveSettings.MaxDownloadThreads);
                }
            }
            // Enumeration is finished: workers complete what is queued and then leave.
            ExitDownload();
            while (workerThreadQueue.Count() > 0)
            {
                // Each worker gets its own MaxWaitDownloadThread milliseconds. On the first
                // timeout, the method stops waiting and returns true, skipping the summary, the
                // list save and the log merge.
                if (!workerThreadQueue.Dequeue().Join(OneDriveSettings.MaxWaitDownloadThread))
                {
                    logger.LogError("Worker thread did not exit in configured time of {0} milliseconds", OneDriveSettings.MaxWaitDownloadThread);
                    return true;
                }
            }
            int elapsed = Utilities.GetElapsed(startTime);
            // fileCount counts queued files, so it is zero only when no file with a download URL
            // was found.
            if (fileCount == 0)
            {
                logger.LogInfo("No files downloaded (took {0} ms)", elapsed);
            }
            else
            {
                logger.LogInfo(
                  "Enumerating and downloading {0} file{1} ({2} bytes) took {3} ms",
                  fileCount,
                  fileCount == 1 ? "" : "s",
                  totalSize,
                  elapsed
                );
                // Runs after all workers have joined, so failed files have already been removed
                // from downloadedFiles.
                SaveDownloadedFilesList();
            }
            logger.LogInfo("Done ({0} ms)", Utilities.GetElapsed(downloadStarted));
            logger.Close();
            logger.CombineLogFiles(this.downloadLogfile, this.OneDriveSettings.LogDirectory, this.OneDriveSettings.MaxOneDriveLogFileSize);
            return true;
        }

        /// <summary>
        /// Writes one relative path per line to downloadedFilesList in LocalProfileStore, replacing
        /// any older copy; when no archive files were queued, nothing is written.
        /// </summary>
        private void SaveDownloadedFilesList()
        {
            if (downloadedFiles.Count > 0)
            {
                string downloadedFilesFullPath = Path.Combine(OneDriveSettings.LocalProfileStore, downloadedFilesList);
                if (File.Exists(downloadedFilesFullPath))
                    File.Delete(downloadedFilesFullPath);
                logger.LogInfo("Saving downloaded files list");
                File.WriteAllLines(downloadedFilesFullPath, downloadedFiles);
            }
        }
        /// <summary>
        /// New threads are foreground threads by default, so each keeps the process alive until its
        /// DownloadWorkerThread loop exits.
        /// </summary>
        private void CreateWorkerThreads(int count)
        {
            for (Int32 i = 0; i < count; i++)
            {
                Thread workerThread = new Thread(new ThreadStart(DownloadWorkerThread));
                workerThread.Start();
                workerThreadQueue.Enqueue(workerThread);
            }
        }
        /// <summary>
        /// Loops taking one file at a time until the queue is empty and exitDownload is set.
        /// WaitOne returns true when downloadEvent is set and false after 5 seconds; the timeout
        /// lets a worker recheck exitDownload even if the event is never set again. The reset
        /// happens under listLock, the same lock EnumerateFolderItems holds while enqueuing and
        /// setting. As a result, no file can be queued between the empty check and the reset.
        /// </summary>
        private void DownloadWorkerThread()
        {
            bool exit = false;
            while (!exit)
            {
                bool isDetectTimeout = false;
                isDetectTimeout = downloadEvent.WaitOne(5000);
                DownloadInformation fileInfo = null;
                lock (listLock)
                {
                    if (downloadInfoQueue.Count() > 0)
                    {
                        fileInfo = downloadInfoQueue.Dequeue();
                    }
                    else
                    {
                        if (exitDownload)
                        {
                            exit = true;
                        }
                        else
                        {
                            if (isDetectTimeout)
                                downloadEvent.Reset();
                        }
                    }
                }
                if (fileInfo != null)
                {
                    // Blocks this worker on the async download, so each worker handles one file at
                    // a time.
                    bool success = Task.Run(() => DownloadOneFileWithRetry(fileInfo)).Result;
                    // Log files get no flag file. For an archive file, success removes any flag
                    // file. Failure drops the file from downloadedFiles and leaves a flag file
                    // where the file would have been stored.
                    if (!fileInfo.isLogFile)
                    {
                        if (success)
                            DeleteFlagFile(fileInfo);
                        else
                        {
                            lock (listLock)
                            {
                                // fileInfo.dir was converted to backslash form by
                                // DownloadOneFileWithRetry, so on Windows this key matches the one
                                // added during enumeration.
                                downloadedFiles.Remove(Path.Combine(fileInfo.dir, fileInfo.fileName));
                            }
                            CreateFlagFile(fileInfo);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The flag path is LocalProfileStore, then dir, then the file name with ".flag" appended;
        /// e.g. dir a\b and x.zip give the store path followed by a\b\x.zip.flag.
        /// </summary>
        private string GetFlagFileName(DownloadInformation archiveFileInfo)
        {
            string archiveFullFileName = null;
            if (archiveFileInfo.dir.Length > 0)
            {
                archiveFullFileName = Path.Combine(OneDriveSettings.LocalProfileStore, archiveFileInfo.dir, archiveFileInfo.fileName);
            }
            else
            {
                archiveFullFileName = Path.Combine(OneDriveSettings.LocalProfileStore, archiveFileInfo.fileName);
            }
            archiveFullFileName = archiveFullFileName + ".flag";
            return archiveFullFileName;
        }
        private void DeleteFlagFile(DownloadInformation archiveFileInfo)
        {
            string archiveFullFileName = GetFlagFileName(archiveFileInfo);
            if (File.Exists(archiveFullFileName))
                File.Delete(archiveFullFileName);
        }
        /// <summary>
        /// Creates any missing folders first and never overwrites an existing flag file.
        /// </summary>
        private void CreateFlagFile(DownloadInformation archiveFileInfo)
        {
            string archiveFullFileName = GetFlagFileName(archiveFileInfo);
            Directory.CreateDirectory(Path.GetDirectoryName(archiveFullFileName));
            if (!File.Exists(archiveFullFileName))
                File.WriteAllText(archiveFullFileName, "# This file is used by EvteTo DEM - DO NOT REMOVE\n");
        }

        /// <summary>
        /// Downloads a single archive file, given its path below DEMArchiveRoot, outside the worker
        /// pool; dir is the part of the path before the file name, e.g. "/a/b/x.zip" gives "/a/b/".
        /// Returns true once a download URL is found, whatever DownloadOneFileWithRetry returns.
        /// Returns false when the item is null or has no download URL. No flag file or
        /// downloadedFiles entry is made.
        /// </summary>
        public async Task<bool> DownloadFile(string file)
        {
            var item = await graphClient.Me.Drive.Special["approot"].ItemWithPath(Uri.EscapeUriString(DEMArchiveRoot + file)).Request().GetAsync();

            if (item != null)
            {
                object url;
                if (item.AdditionalData.TryGetValue("@microsoft.graph.downloadUrl", out url))
                {
                    string dir = string.Empty;
                    dir = file.Substring(0, file.Length - Path.GetFileName(file).Length);
                    DownloadInformation info = new DownloadInformation(url, item.Name, dir, (long)item.Size, false);
                    await DownloadOneFileWithRetry(info);
                    return true;
                }
            }
            else
            {
                logger.LogError("Failed to initialize the download session for '{0}' ", file);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Lists the children of one folder, queuing its files for the workers and its subfolders
        /// for DownloadAll; only the items in the one returned page are walked. Returns true for a
        /// missing folder (itemNotFound). Returns false when the listing fails AuthRetryCount times
        /// or one item cannot be read twice in a row.
        /// </summary>
        public async Task<bool> EnumerateFolderItems(string folder)
        {
            DateTime startTime = DateTime.Now;
            Microsoft.Graph.IDriveItemChildrenCollectionPage driveItems = null;

            int retry = 0;
            int authRetryDelay = OneDriveSettings.AuthRetryDelay;
            // Each failed listing sleeps and then doubles the wait, e.g. AuthRetryDelay 500 gives
            // 500, 1000, 2000 ms. Thread.Sleep blocks the calling thread rather than awaiting.
            while (retry < OneDriveSettings.AuthRetryCount)
            {
                try
                {
                    driveItems = await graphClient.Me.Drive.Special["approot"].ItemWithPath(Uri.EscapeUriString(folder)).Children.Request().WithMaxRetry(10).GetAsync();

                    int count = driveItems.Count;

                    logger.LogInfo(
                      "Folder '{0}' contains {1} item{2} (enumeration took {3} ms)",
                      folder,
                      count,
                      count == 1 ? "" : "s",
                      Utilities.GetElapsed(startTime)
                    );
                }
                catch (Microsoft.Graph.ServiceException se)
                {
                    if (se.Error.Code == "itemNotFound")
                    {
                        logger.LogInfo("Folder '{0}' not found", folder);
                        return true;
                    }
                    logger.LogException(se, "ServiceException enumerating files in folder '{0}'", folder);
                    retry++;
                    Thread.Sleep(authRetryDelay);
                    authRetryDelay *= 2;
                    continue;
                }
                catch (Exception e)
                {
                    logger.LogException(e, "Exception enumerating files in folder '{0}'", folder);
                    retry++;
                    Thread.Sleep(authRetryDelay);
                    authRetryDelay *= 2;
                    continue;
                }
                break;
            }
            // Still null only if every listing attempt threw.
            if (driveItems == null)
            {
                logger.LogError("Unable to enumerate folder '{0}', exiting the download", folder);
                return false;
            }
            Microsoft.Graph.DriveItem currentItem = null;

            retry = 0;
            int i = 0;
            // An item that throws is retried once at the same index. retry resets after each item
            // that reads fine, so only two failures in a row on one index abort.
            while (i < driveItems.Count)
            {
                try
                {
                    currentItem = driveItems.ElementAt(i);
                }
                catch (Exception e)
                {
                    if (retry > 0)
                    {
                        logger.LogException(e, "Second exception while accessing file with index {0} in folder '{1}'", i, folder);
                        return false;
                    }
                    logger.LogException(e, "First exception while accessing file with index {0} in folder '{1}'", i, folder);
                    retry++;
                    continue;
                }
                // Items with a file facet but no download URL, and items that are neither a file
                // nor a folder, are skipped.
                if (currentItem.File != null)
                {
                    object url = null;
                    if (currentItem.AdditionalData.TryGetValue("@microsoft.graph.downloadUrl", out url))
                    {
                        string downloadDir = string.Empty;
                        bool isLogFile = false;
                        // Anything under the logs root is a log file with an empty dir, so its
                        // subfolders flatten into one target folder. Otherwise dir is the rest of
                        // the folder path after DEMArchiveRoot, still '/'-separated.
                        if (folder.StartsWith(DEMLogsRoot, StringComparison.CurrentCultureIgnoreCase))
                            isLogFile = true;
                        else
                            downloadDir = folder.Substring(DEMArchiveRoot.Length);

                        DownloadInformation fileInfo = new DownloadInformation(url, currentItem.Name, downloadDir, (long)currentItem.Size, isLogFile);

                        // Counted as soon as the file is queued, before any download.
                        fileCount += 1;
                        totalSize += (long)currentItem.Size;
                        lock (listLock)
                        {
                            if (!isLogFile)
                            {
                                string filePath = string.Empty;
                                if (!string.IsNullOrEmpty(downloadDir))
                                {
                                    // Joins the '/' parts with Path.Combine, which omits the empty
                                    // part from a leading slash; e.g. "/a/b" becomes a\b on
                                    // Windows.
                                    filePath = Path.Combine(downloadDir.Split(new char[] { '/' }));
                                }
                                downloadedFiles.Add(Path.Combine(filePath, currentItem.Name));
                            }
                            downloadInfoQueue.Enqueue(fileInfo);
                            // Set under the lock so a worker cannot reset the event between this
                            // enqueue and the signal.
                            downloadEvent.Set();
                        }
                    }
                }
                else if (currentItem.Folder != null)
                {
                    // Trailing slashes are trimmed so the child path has exactly one slash before
                    // the name.
                    folderQueue.Enqueue(folder.TrimEnd(new char[] { '/' }) + "/" + currentItem.Name);
                }
                retry = 0;
                i++;
            }
            return true;
        }
    }
}
