/*
 * Plain data for one remote file, passed from enumeration to the workers and DownloadHelper; dir
 * starts '/'-separated and is rewritten in place during download.
 */
namespace OneDriveSync
{
    public class DownloadInformation
    {
        public long fileSize;
        public string fileName;
        public object downloadUrl;
        public string dir;
        public bool isLogFile;
        public DownloadInformation(object url, string name, string dir, long size, bool isLogFile)
        {
            downloadUrl = url;
            fileName = name;
            fileSize = size;
            this.dir = dir;
            this.isLogFile = isLogFile;
        }
    }
}
