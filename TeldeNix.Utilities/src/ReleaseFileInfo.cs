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

        public ReleaseFileInfo(string parentpath,string path)
        {
            FilePath = path;
            FileName = path.StartsWith(parentpath)
                ? path.Substring(parentpath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                : path;

            FileInfo fi = new FileInfo(path);
            LastModifyDate = fi.LastWriteTime;
            FileSize = fi.Length;
            FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(path);
            Version = fileInfo.FileVersion;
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
                FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(path);
                Version = fileInfo.FileVersion;
            }
        }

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
                string[] array = this.Version.Split(new char[] { '.' });
                if (array.Length == 4)
                {
                    return string.Format("{0}.{1}", (object)array[0], (object)array[1]);
                }
                return "";
            }
        }

        public string Build
        {
            get
            {
                string[] array = this.Version.Split(new char[] { '.' });
                if (array.Length == 4)
                {
                    return array[2];
                }
                return "";
            }
        }

        public string Reversion
        {
            get
            {
                string[] array = this.Version.Split(new char[] { '.' });
                if (array.Length == 4)
                {
                    return array[3];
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
            ReleaseFileInfo a = obj as ReleaseFileInfo;

            return (a != null && this.FileName == a.FileName && this.FileSize == a.FileSize && this.Version == a.Version);
        }

        public void Update(ReleaseFileInfo update)
        {
            
        }
    }
}
