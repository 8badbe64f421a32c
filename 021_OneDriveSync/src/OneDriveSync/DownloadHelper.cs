/*
 * Fetches one remote file into a temp file through HTTP range requests, checking it along the way.
 * For archive files, the first (name length × 2 + 2) bytes form a header that is kept in memory
 * rather than written. The header is checked against values computed by PrepareHeaderFooter, and
 * that check also yields the expected footer, which VerifyFooter compares against and strips from
 * the end of the temp file. Log files have no header or footer and are written as received. Offset
 * counts remote bytes consumed, header included, and persists across calls, so the caller can call
 * DownloadOneFile repeatedly with different chunk sizes to resume.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using System.Linq;
using DEMOneDriveLib;

namespace OneDriveSync
{
    class DownloadHelper
    {
        DownloadInformation downloadInfo;
        FileLogger fileDownloadLogger;
        /// <summary>
        /// Path from Utilities.GetTempFile; public so the caller can move or delete the finished
        /// file.
        /// </summary>
        public string localFullFileName;
        byte[] header;
        /// <summary>
        /// -1 for log files, so Offset always exceeds it and no byte is treated as header.
        /// </summary>
        int headerLength;
        byte[] footer;
        /// <summary>
        /// Bytes of the remote file handled so far; also the start of the next Range request.
        /// </summary>
        public int Offset { get; private set; }
        public int DownloadDelay { get; set; }
        /// <summary>
        /// Set when the header check fails; IsDEMFile then deletes the temp file and reports false.
        /// </summary>
        public bool isInvalidfile;
        public bool IsDEMFile()
        {
            if (isInvalidfile)
            {
                if (File.Exists(localFullFileName))
                    File.Delete(localFullFileName);
                return false;
            }
            // A non-log file with an n-character name needs room for the header (2n+2 bytes) and
            // the footer (2n bytes); e.g. a 5-character name needs at least 22 bytes.
            if (!downloadInfo.isLogFile && downloadInfo.fileSize < ((downloadInfo.fileName.Length * 4) + 2))
            {
                fileDownloadLogger.LogError("Cannot verify file {0}", downloadInfo.fileName);
                return false;
            }
            return true;
        }
        //Maximum delay in seconds, even if Retry-After header has specified more delay.
        private int MAX_RETRY_AFTER_DELAY = 90;

        public DownloadHelper(DownloadInformation downloadInfo, FileLogger fileDownloadLogger, Settings OneDriveSettings, string DEMTempFolder)
        {
            this.downloadInfo = downloadInfo;
            this.fileDownloadLogger = fileDownloadLogger;
            this.DownloadDelay = OneDriveSettings.DownloadRetryDelay;
            if (downloadInfo.isLogFile)
                headerLength = -1;
            else
            {
                // One 16-bit value plus one per name character, at two bytes each.
                headerLength = (downloadInfo.fileName.Length * 2) + 2;
                header = new byte[headerLength];
            }
            localFullFileName = Utilities.GetTempFile(DEMTempFolder);
            this.isInvalidfile = false;
            Offset = 0;
        }
        public bool IsDownloadComplete()
        {
            if (Offset >= downloadInfo.fileSize) return true;
            else return false;
        }
        /// <summary>
        /// Reads the first two header bytes back as the 16-bit random value that
        /// PrepareHeaderFooter places first. With it, the name and the size, the expected header
        /// and footer are rebuilt. Stores the footer for VerifyFooter, which therefore needs this
        /// method to have run first.
        /// </summary>
        private bool VerifyFileHeader()
        {
            FileObfuscator fileObfuscator = new FileObfuscator();
            var tuple = fileObfuscator.PrepareHeaderFooter(downloadInfo, BitConverter.ToUInt16(header, 0));

            footer = new byte[tuple.Item2.Length];
            Array.Copy(tuple.Item2, footer, tuple.Item2.Length);

            return (tuple.Item1.SequenceEqual(header));
        }
        /// <summary>
        /// Reads the last footer.Length bytes of the temp file and truncates them off before
        /// comparing, so a passing file is left holding only the content. On a mismatch or an I/O
        /// error, the temp file is deleted and false is returned.
        /// </summary>
        public bool VerifyFooter()
        {
            byte[] hashFromFile = new byte[footer.Length];
            try
            {
                using (FileStream ds = new FileStream(localFullFileName, FileMode.Open))
                {
                    ds.Seek(-footer.Length, SeekOrigin.End);
                    ds.Read(hashFromFile, 0, footer.Length);
                    ds.SetLength(ds.Length - footer.Length);
                    ds.Close();
                }

                if (footer.SequenceEqual(hashFromFile))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                fileDownloadLogger.LogError("Exception while verifying archive {0}", downloadInfo.fileName);
            }
            fileDownloadLogger.LogError("Cannot verify file {0}, skipping this file", downloadInfo.fileName);
            File.Delete(localFullFileName);
            return false;
        }
        /// <summary>
        /// Downloads the rest of the file from Offset, appending to the temp file in ranges of
        /// chunkSize × 1024 × 1024 bytes; e.g. 25 MiB left with chunkSize 10 gives two 10 MiB
        /// ranges and a last 5 MiB range. Returns early after a 429 wait or a failed header check.
        /// Other exceptions are logged without rethrowing, and callers read progress from Offset.
        /// </summary>
        public async Task DownloadOneFile(int chunkSize)
        {
            long chunkSizeBytes = chunkSize * 1024 * 1024;
            int numberOfChunks = Convert.ToInt32((downloadInfo.fileSize - Offset) / chunkSizeBytes);
            int lastChunkSize = Convert.ToInt32((downloadInfo.fileSize - Offset) % chunkSizeBytes);
            if (lastChunkSize > 0)
                numberOfChunks++;
            byte[] chunk;
            try
            {
                fileDownloadLogger.LogInfo("Downloading from offset {0}, chunk size {1}, total outstanding chunks {2}", Offset, chunkSizeBytes, numberOfChunks);
                using (FileStream fileStream = System.IO.File.Open(localFullFileName, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    // Appends after bytes kept by an earlier call, so a resumed download continues
                    // where the file ends.
                    fileStream.Seek(0, SeekOrigin.End);

                    for (int i = 0; i < numberOfChunks; i++)
                    {
                        if (i == (numberOfChunks - 1) && lastChunkSize > 0)
                            chunkSizeBytes = lastChunkSize;
                        using (var req = new HttpRequestMessage(HttpMethod.Get, (string)downloadInfo.downloadUrl))
                        {
                            // The Range end is inclusive, hence the -1.
                            req.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(Offset, chunkSizeBytes + Offset - 1);
                            using (var client = new HttpClient())
                            {
                                using (var response = await client.SendAsync(req))
                                {
                                    // On a 429 with a whole-second Retry-After, waits at most
                                    // MAX_RETRY_AFTER_DELAY seconds and returns with Offset
                                    // unchanged, leaving the retry to the caller. A missing or
                                    // non-numeric value falls through, and the body is read.
                                    if ((response.StatusCode == (HttpStatusCode)429) && (response.Headers.TryGetValues("Retry-After", out var retryAfterHeaders)))
                                    {
                                        var delayAsString = retryAfterHeaders.First();
                                        int delay = 0;

                                        if (Int32.TryParse(delayAsString, out delay))
                                        {
                                            if (delay > MAX_RETRY_AFTER_DELAY)
                                            {
                                                fileDownloadLogger.LogInfo("Retry-After header with delay of {0}s, limiting the delay to {1}s",
                                                        delay, MAX_RETRY_AFTER_DELAY
                                                    );
                                                delay = MAX_RETRY_AFTER_DELAY;
                                            }
                                            await Task.Delay(delay * 1000).ConfigureAwait(false);
                                            return;
                                        }
                                    }
                                    using (Stream input = await response.Content.ReadAsStreamAsync())
                                    {
                                        // A read may fill less than the buffer; each read's bytes
                                        // are handled before the next read.
                                        chunk = new byte[chunkSizeBytes];
                                        int read = 0;
                                        do
                                        {
                                            read = input.Read(chunk, 0, chunk.Length);
                                            if (read > 0)
                                            {
                                                // When Offset equals headerLength, ProcessHeader is
                                                // still entered with nothing left to copy; it
                                                // re-runs the header check and writes the whole
                                                // buffer.
                                                if (Offset > headerLength)
                                                {
                                                    fileStream.Write(chunk, 0, read);
                                                    Offset += read;
                                                }
                                                else
                                                {
                                                    if (!ProcessHeader(chunk, read, fileStream))
                                                        return;
                                                }
                                            }
                                        } while (read > 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                fileDownloadLogger.LogException(ex, "Exception while downloading file {0}", downloadInfo.fileName);
            }
        }
        /// <summary>
        /// Copies as many bytes as the header still lacks, checks the header once it is complete,
        /// and writes any bytes past it. E.g. with headerLength 12, Offset 0 and 4096 bytes read,
        /// 12 go to the header, 4084 go to the file, and Offset ends at 4096. With only 8 bytes
        /// read, Offset becomes 8 and the check waits for the next read. Returns false only when
        /// the check fails.
        /// </summary>
        private bool ProcessHeader(byte[] bytesInStream, int read, FileStream fileStream)
        {
            int toRead = ((headerLength - Offset) > read) ? read : (headerLength - Offset);
            for (int n = 0; n < toRead; n++)
            {
                header[Offset + n] = bytesInStream[n];
            }
            Offset += toRead;
            if (Offset >= headerLength)
            {
                if (!VerifyFileHeader())
                {
                    fileDownloadLogger.LogError("Failed to verify file {0}, this file is not uploaded by DEM", downloadInfo.fileName);
                    isInvalidfile = true;
                    return false;
                }
            }
            if (read > toRead)
            {
                fileStream.Write(bytesInStream, toRead, read - toRead);
                Offset += (read - toRead);
            }
            return true;
        }

    }
}
