/*
 * Performs filesystem operations that act only when the source exists. A missing source counts as
 * success and returns true. Any exception is passed to the callback with a readable message and
 * the method returns false. Because every method returns a bool, ProfileCreator and
 * ProfileExtractor can chain them with && so that the first failure stops the rest. In the copy
 * and move methods, subFolder or file is a relative name that is joined to both the source and the
 * target root.
 */
using System;
using System.IO;

namespace EvteTo.DEM.DEMConfig
{
    public class IfExists
    {
        private Callback callback;

        public IfExists(Callback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Copies the whole tree. Utils.CopyFolder can also return false without throwing when the
        /// progress callback asks to stop, and that false is passed straight through.
        /// </summary>
        public bool CopySubFolder(string subFolder, string source, string target)
        {
            try
            {
                source = Path.Combine(source, subFolder);
                if (Directory.Exists(source))
                {
                    target = Path.Combine(target, subFolder);
                    return Utils.CopyFolder(subFolder, source, target, callback);
                }

                // An absent source folder is not an error, so optional folders such as silos or
                // Changelog may be missing.
                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException(String.Format("An exception occurred while copying folder '{0}'", subFolder), ex);
            }

            return false;
        }

        public bool MoveSubFolder(string subFolder, string source, string target)
        {
            try
            {
                source = Path.Combine(source, subFolder);
                if (Directory.Exists(source))
                {
                    target = Path.Combine(target, subFolder);
                    // subFolder can be a nested path such as general\FlexRepository\ADMX
                    // Templates, so the parent of the target is created first. Directory.Move
                    // needs the parent to exist, and it fails if the target folder itself already
                    // exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    callback.ReportProgress(String.Format("Moving folder '{0}'", subFolder));
                    Directory.Move(source, target);
                }

                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException(String.Format("An exception occurred while moving folder '{0}'", subFolder), ex);
            }

            return false;
        }

        public bool CopyFile(string file, string source, string target)
        {
            try
            {
                source = Path.Combine(source, file);
                if (File.Exists(source))
                {
                    target = Path.Combine(target, file);
                    callback.ReportProgress(String.Format("Copying file '{0}'", file));
                    // File.Copy is called without overwrite, so an existing target file throws, is
                    // reported, and makes the method return false.
                    File.Copy(source, target);
                }

                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException(String.Format("An exception occurred while copying file '{0}'", file), ex);
            }

            return false;
        }

        public bool MoveFile(string file, string source, string target)
        {
            try
            {
                source = Path.Combine(source, file);
                if (File.Exists(source))
                {
                    target = Path.Combine(target, file);
                    // Creates the target's parent for the same reason as in MoveSubFolder, because
                    // File.Move does not create missing directories.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    callback.ReportProgress(String.Format("Moving file '{0}'", file));
                    File.Move(source, target);
                }

                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException(String.Format("An exception occurred while moving file '{0}'", file), ex);
            }

            return false;
        }

        /// <summary>
        /// Unlike the other methods, folder is a full path. displayName appears only in the
        /// messages. The delete is recursive, so any contents are removed without complaint.
        /// </summary>
        public bool DeleteFolder(string displayName, string folder)
        {
            try
            {
                if (Directory.Exists(folder))
                {
                    callback.ReportProgress(String.Format("Deleting folder '{0}'", displayName));
                    Utils.DeleteFolderRecursively(folder);
                }

                return true;
            }
            catch (Exception ex)
            {
                callback.HandleException(String.Format("An exception occurred while deleting folder '{0}'", displayName), ex);
            }

            return false;
        }
    }
}
