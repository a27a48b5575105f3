/*
 * Describes one release file by name, size, version and last write time, plus its source path when
 * read from disk. Instances are filled property by property from XML, built from a file in two
 * ways that find the version differently, or copied. Equals, compared on FileName, FileSize and
 * Version only, drives ProductInfo.Compare and CheckFiles.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
namespace TeldeNix.Update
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
        /// FileName is path minus parentpath and leading separators: C:\app with C:\app\lib\a.dll
        /// gives lib\a.dll, while a path outside parentpath stays whole. Version comes from the
        /// file version resource.
        /// </summary>
        public ReleaseFileInfo(string parentpath, string path)
        {
            FilePath = path;
            if (path.StartsWith(parentpath))
            {
                FileName = path.Substring(parentpath.Length).TrimStart('\\', '/');
            }
            else
            {
                FileName = path;
            }
            FileInfo file = new FileInfo(path);
            LastModifyDate = file.LastWriteTime;
            FileSize = file.Length;

            Version = FileVersionInfo.GetVersionInfo(path).FileVersion;


        }
        /// <summary>
        /// FileName keeps only the file name, without folders.
        /// </summary>
        public ReleaseFileInfo(string path)
        {
            FilePath = path;
            FileName = Path.GetFileName(path);
            FileInfo file = new FileInfo(path);
            LastModifyDate = file.LastWriteTime;
            FileSize = file.Length;

            path = path.ToLower();
            if (path.EndsWith(".dll") || path.EndsWith(".exe"))// get its assembly version
            {
                try
                {
                    AssemblyName assName = AssemblyName.GetAssemblyName(path);
                    Version = assName.Version.ToString();
                }
                catch (BadImageFormatException)// a native dll or exe: its file version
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
        /// FilePath is not copied and stays empty, so ProductInfo.SaveAndMove copies no file for
        /// the copy.
        /// </summary>
        public ReleaseFileInfo(ReleaseFileInfo ReleaseFileInfo)
        {
            FileName = ReleaseFileInfo.FileName;
            FileSize = ReleaseFileInfo.FileSize;
            Version = ReleaseFileInfo.Version;
            LastModifyDate = ReleaseFileInfo.LastModifyDate;
        }
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value == null ? string.Empty : value;
            }
        }
        
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
        
        public long FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }
        public string Version
        {
            get { return _version; }
            set
            {
                // FileVersionInfo gives null for files without a version resource; stored as
                // empty, two such files match on version.
                _version = value == null ? string.Empty : value;
            }
        }
        public string Major
        {
            get
            {
                string[] nums = Version.Split(new char[] { '.' });
                if (nums.Length == 4)
                {
                    return string.Format("{0}.{1}", nums[0], nums[1]);
                }
                else
                { return ""; }
            }
        }
        public string Build
        {
            get
            {
                string[] nums = Version.Split(new char[] { '.' });
                if (nums.Length == 4)
                {
                    return nums[3];
                }
                else
                { return ""; }
            }
        }
        public DateTime LastModifyDate
        {
            get { return _lastModifyDate; }
            set { _lastModifyDate = value; }
        }
        public override bool Equals(object obj)
        {
            ReleaseFileInfo releaseFileInfo = obj as ReleaseFileInfo;
            // LastModifyDate and FilePath are ignored, so a file that differs only by a newer date
            // counts as equal.
            return releaseFileInfo != null && FileName == releaseFileInfo.FileName && FileSize == releaseFileInfo.FileSize && Version == releaseFileInfo.Version;
        }
       
        public void Update(ReleaseFileInfo update)
        {

        }
    }
}
