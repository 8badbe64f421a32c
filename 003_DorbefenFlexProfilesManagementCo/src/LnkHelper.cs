using System;
using System.IO;
using System.Text;

namespace Dorbefen.FlexProfiles.ManagementConsole
{
    /// <summary>
    /// Reads the fields of a shortcut (.lnk) file, following the Shell Link binary file format.
    /// A field the file does not hold is null.
    /// </summary>
    public class LnkHelper
    {
        private const int HasLinkTargetIdList = 0x1, HasLinkInfo = 0x2, HasName = 0x4, HasRelativePath = 0x8,
            HasWorkingDir = 0x10, HasArguments = 0x20, HasIconLocation = 0x40, IsUnicode = 0x80, HasDarwinId = 0x1000;

        public LnkHelper(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            int flags = BitConverter.ToInt32(data, 20);
            IconIndex = BitConverter.ToInt32(data, 56).ToString();
            ShowCmd = BitConverter.ToInt32(data, 60).ToString();
            IsDarwin = (flags & HasDarwinId) != 0;

            int position = 76;
            if ((flags & HasLinkTargetIdList) != 0)
            {
                position += 2 + BitConverter.ToUInt16(data, position);
            }
            if ((flags & HasLinkInfo) != 0)
            {
                TargetPath = ReadLinkInfoPath(data, position);
                position += BitConverter.ToInt32(data, position);
            }
            bool unicode = (flags & IsUnicode) != 0;
            Description = ReadStringData(data, ref position, unicode, flags, HasName);
            string relativePath = ReadStringData(data, ref position, unicode, flags, HasRelativePath);
            WorkingDirectory = ReadStringData(data, ref position, unicode, flags, HasWorkingDir);
            Arguments = ReadStringData(data, ref position, unicode, flags, HasArguments);
            IconPath = ReadStringData(data, ref position, unicode, flags, HasIconLocation);
            if (TargetPath == null && relativePath != null)
            {
                TargetPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)), relativePath));
            }
        }

        public string TargetPath { get; private set; }
        public string Arguments { get; private set; }
        public string WorkingDirectory { get; private set; }
        public string Description { get; private set; }
        public string IconPath { get; private set; }
        public string IconIndex { get; private set; }
        /// <summary>The SW_ value of the window state, as text.</summary>
        public string ShowCmd { get; private set; }
        /// <summary>An advertised (Windows Installer) shortcut.</summary>
        public bool IsDarwin { get; private set; }

        /// <summary>
        /// The local base path followed by the common path suffix, both ANSI strings.
        /// </summary>
        private static string ReadLinkInfoPath(byte[] data, int linkInfo)
        {
            int linkInfoFlags = BitConverter.ToInt32(data, linkInfo + 8);
            if ((linkInfoFlags & 1) == 0)
            {
                return null;
            }
            string basePath = ReadAnsi(data, linkInfo + BitConverter.ToInt32(data, linkInfo + 16));
            string suffix = ReadAnsi(data, linkInfo + BitConverter.ToInt32(data, linkInfo + 24));
            return basePath + suffix;
        }

        private static string ReadAnsi(byte[] data, int start)
        {
            int end = Array.IndexOf(data, (byte)0, start);
            return Encoding.Default.GetString(data, start, end - start);
        }

        private static string ReadStringData(byte[] data, ref int position, bool unicode, int flags, int flag)
        {
            if ((flags & flag) == 0)
            {
                return null;
            }
            int count = BitConverter.ToUInt16(data, position);
            position += 2;
            int length = unicode ? count * 2 : count;
            string text = (unicode ? Encoding.Unicode : Encoding.Default).GetString(data, position, length);
            position += length;
            return text;
        }
    }
}
