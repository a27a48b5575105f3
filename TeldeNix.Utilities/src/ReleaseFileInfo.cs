/*
 * Holds one release file's name, source path, size, last write time and version. An entry is
 * filled from a file on disk, copied from another entry or set by ProductInfo.Load. Equality
 * covers name, size and version only, which ProductInfo.Compare and CheckFiles rely on through
 * Contains and Equals.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace TeldeNix.Utilities
{
    public class ReleaseFileInfo
    {
        private long _fileSize;
        private DateTime _lastModifyDate;

        private string _fileName = "";
        private string _filePath = "";
        private string _version = "";

        public ReleaseFileInfo()
        {
        }

        /// <summary>
        /// FileName becomes path relative to parentpath with leading separators trimmed, e.g.
        /// C:\app and C:\app\bin\a.dll give bin\a.dll. A path not under parentpath is kept whole.
        /// Version here is the file version resource, and a missing one becomes "" through the
        /// setter.
        /// </summary>
        public ReleaseFileInfo(string parentpath,string path)
        {
            FilePath = path;
            FileName = path.StartsWith(parentpath)
                ? path.Substring(parentpath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                : path;

            FileInfo fi = new FileInfo(path);
            LastModifyDate = fi.LastWriteTime;
            FileSize = fi.Length;
            Version = FileVersionInfo.GetVersionInfo(path).FileVersion;
        }

        public ReleaseFileInfo(string path)
        {
            FilePath = path;
            FileName = Path.GetFileName(path);

            FileInfo fi = new FileInfo(path);
            LastModifyDate = fi.LastWriteTime;
            FileSize = fi.Length;

            //get version
            path = path.ToLower();
            // path was lowercased only for this extension test; FilePath above keeps the original
            // casing.
            if (path.EndsWith(".dll") || path.EndsWith(".exe"))
            {
                //dll or exe: its assembly version, read without loading it; a native one: its file version
                try
                {
                    System.Reflection.AssemblyName aName = System.Reflection.AssemblyName.GetAssemblyName(path);
                    Version = aName.Version.ToString();
                }
                catch (BadImageFormatException)
                {
                    Version = FileVersionInfo.GetVersionInfo(path).FileVersion;
                }
            }
            else
            {
                Version = FileVersionInfo.GetVersionInfo(path).FileVersion;
            }
        }

        /// <summary>
        /// FilePath is not copied and stays "", so ProductInfo.SaveAndMove lists such a copy
        /// without copying any file.
        /// </summary>
        public ReleaseFileInfo(ReleaseFileInfo ReleaseFileInfo)
        {
            this.FileName = ReleaseFileInfo.FileName;
            this.FileSize = ReleaseFileInfo.FileSize;
            this.Version = ReleaseFileInfo.Version;
            this.LastModifyDate = ReleaseFileInfo.LastModifyDate;
        }
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value == null ? string.Empty : value;
            }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }

        public long FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value == null ? string.Empty : value; }
        }

        public string Major
        {
            get
            {
                string[] nums = this.Version.Split(new char[] { '.' });
                if (nums.Length == 4)
                {
                    return string.Format("{0}.{1}", nums[0], nums[1]);
                }
                return "";
            }
        }

        public string Build
        {
            get
            {
                string[] nums = this.Version.Split(new char[] { '.' });
                if (nums.Length == 4)
                {
                    return nums[2];
                }
                return "";
            }
        }

        public string Reversion
        {
            get
            {
                string[] nums = this.Version.Split(new char[] { '.' });
                if (nums.Length == 4)
                {
                    return nums[3];
                }
                return "";
            }
        }

        public DateTime LastModifyDate
        {
            get { return _lastModifyDate; }
            set { _lastModifyDate = value; }
        }

        public override bool Equals(object obj)
        {
            // LastModifyDate and FilePath play no part, so an entry matches a file with another
            // timestamp or location when name, size and version agree.
            ReleaseFileInfo other = obj as ReleaseFileInfo;

            return (other != null && this.FileName == other.FileName && this.FileSize == other.FileSize && this.Version == other.Version);
        }

        public void Update(ReleaseFileInfo update)
        {
            
        }
    }
}
