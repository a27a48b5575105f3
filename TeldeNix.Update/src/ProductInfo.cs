/*
 * Holds a release description: product name, version, build and a list of ReleaseFileInfo entries.
 * Load reads it from an XML file with product values under /release/product and one
 * /release/files/file element per entry; Save writes that layout back and, through SaveAndMove,
 * copies entries that have a source path into the target folder. Compare keeps the entries that
 * another description lacks, and CheckFiles lists files in a folder that are missing or differ.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace TeldeNix.Update
{
    public class ProductInfo
    {
        private Collection<ReleaseFileInfo> _files;
        private string _sourcePath;

        private string _productName = "";
        private string _productVersion = "";
        private string _productBuild = "";

        public ProductInfo()
        {
            _files = new Collection<ReleaseFileInfo>();
        }
        /// <summary>
        /// Returns true or throws: a missing file gives ArgumentException, and parse or lookup
        /// failures reach the caller.
        /// </summary>
        public bool Load(string file)
        {
            if (!File.Exists(file))
            {
                throw new ArgumentException("file not exist!");
            }
            try
            {
                XmlUtil xmlUtil = new XmlUtil(file);
                ProductName = xmlUtil.GetXmlNodeValue("/release/product/name");
                ProductVersion = xmlUtil.GetXmlNodeValue("/release/product/version");
                ProductBuild = xmlUtil.GetXmlNodeValue("/release/product/build");

                _files = new Collection<ReleaseFileInfo>();
                // XPath positions start at 1, so entry i is read from file[i + 1]: the second
                // name, i = 1, takes its size from /release/files/file[2].
                string[] FileNames = xmlUtil.GetXmlNodesValue("/release/files/file", "name");
                for (int i = 0; i < FileNames.Length; i++)
                {
                    ReleaseFileInfo releaseFileInfo = new ReleaseFileInfo();
                    releaseFileInfo.FileName = FileNames[i];
                    // An absent size attribute comes back as an empty string, which long.Parse
                    // rejects with a FormatException.
                    releaseFileInfo.FileSize = long.Parse(xmlUtil.GetXmlNodeValue("/release/files/file[" + (i + 1) + "]", "size"));
                    releaseFileInfo.Version = xmlUtil.GetXmlNodeValue("/release/files/file[" + (i + 1) + "]", "version");
                    releaseFileInfo.LastModifyDate = Convert.ToDateTime(xmlUtil.GetXmlNodeValue("/release/files/file[" + (i + 1) + "]", "lastupdate"));
                    Files.Add(releaseFileInfo);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        /// <summary>
        /// Entries are copied through ReleaseFileInfo's copy constructor, which leaves FilePath
        /// empty, so SaveAndMove copies no files for them; SourcePath is not carried over.
        /// </summary>
        public ProductInfo(ProductInfo productInfo)
        {
            ProductName = productInfo.ProductName;
            ProductVersion = productInfo.ProductVersion;
            ProductBuild = productInfo.ProductBuild;
            _files = new Collection<ReleaseFileInfo>();
            for (int i = 0; i < productInfo.Files.Count; i++)
            {
                Files.Add(new ReleaseFileInfo(productInfo.Files[i]));
            }
        }
        public string ProductName
        {
            get { return _productName; }
            set
            {
                _productName = value == null ? string.Empty : value;
            }
        }
        public string ProductVersion
        {
            get { return _productVersion; }
            set
            {
                _productVersion = value == null ? string.Empty : value;
            }
        }
        public string ProductBuild
        {
            get { return _productBuild; }
            set
            {
                _productBuild = value;
            }
        }
        public Collection<ReleaseFileInfo> Files
        {
            get { return _files; }
        }
        public string SourcePath
        {
            get { return _sourcePath; }
            set { _sourcePath = value; }
        }

        /// <summary>
        /// The old file is deleted first because WriteXmlOnlyRoot does nothing when the file
        /// exists, and the new elements would otherwise be added to the old content.
        /// </summary>
        public void Save(string path, string rel)
        {
            string _file = Path.Combine(path, rel);
            if ( File.Exists(_file) )
            {
                File.Delete(_file);
            }
            
            XmlUtil.WriteXmlOnlyRoot("release", _file);
            XmlUtil xmlUtil = new XmlUtil(_file);
            xmlUtil.AddParentNode("product");
            xmlUtil.AddChildNode("/release/product", "name");
            xmlUtil.AddChildNode("/release/product", "version");
            xmlUtil.AddChildNode("/release/product", "build");
            xmlUtil.SetXmlNodeValue("/release/product/name", ProductName);
            xmlUtil.SetXmlNodeValue("/release/product/version", ProductVersion);
            xmlUtil.SetXmlNodeValue("/release/product/build", ProductBuild);

            xmlUtil.AddParentNode("files");
            for (int i = 0; i < Files.Count; i++)
            {
                SaveAndMove(path, xmlUtil, Files[i]);
            }
            xmlUtil.SaveXmlDocument();

        }

        /// <summary>
        /// Each call appends a file element and targets it as file[last()], so the attributes go on
        /// the element just added.
        /// </summary>
        public void SaveAndMove(string desdir, XmlUtil xmlUtil, ReleaseFileInfo ReleaseFileInfo)
        {
            xmlUtil.AddChildNode("/release/files", "file");
            xmlUtil.AddAttribute("/release/files/file[last()]", "name");
            xmlUtil.AddAttribute("/release/files/file[last()]", "size");
            xmlUtil.AddAttribute("/release/files/file[last()]", "version");
            xmlUtil.AddAttribute("/release/files/file[last()]", "lastupdate");
            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "name", ReleaseFileInfo.FileName);
            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "size", ReleaseFileInfo.FileSize.ToString());
            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "version", ReleaseFileInfo.Version);
            // Only the short date is stored, so a time of 14:30 reloads through Load as midnight.
            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "lastupdate", ReleaseFileInfo.LastModifyDate.ToShortDateString());

            // Entries loaded from XML have an empty FilePath and are only recorded; others are
            // copied to desdir under FileName, overwriting any file there.
            if (ReleaseFileInfo.FilePath != null && ReleaseFileInfo.FilePath != "")
            {
                File.Copy(ReleaseFileInfo.FilePath, Path.Combine(desdir, ReleaseFileInfo.FileName), true);
            }

        }

        public ProductInfo Compare(ProductInfo des)
        {
            return Compare(this, des);
        }

        /// <summary>
        /// Works on a copy of src, so neither argument changes. Contains uses
        /// ReleaseFileInfo.Equals, so an entry is dropped when des has one with the same name, size
        /// and version; null means nothing remains, which also happens when src has no entries.
        /// </summary>
        public static ProductInfo Compare(ProductInfo src, ProductInfo des)
        {
            ProductInfo updateInfo = new ProductInfo(src);

            Collection<ReleaseFileInfo> updateFiles = updateInfo.Files;
            Collection<ReleaseFileInfo> allFiles = des.Files;
            for (int i = 0; i < updateFiles.Count; i++)
            {
                if (allFiles.Contains(updateFiles[i]))
                {
                    updateFiles.Remove(updateFiles[i]);
                    // Step back so the entry shifted into slot i is checked: with [A, B] and A in
                    // des, A is removed and i returns to 0, which is now B.
                    i--;
                }
            }
            if (updateFiles.Count == 0)
            {
                return null;
            }

            return updateInfo;
        }
        
        /// <summary>
        /// The paths returned are full paths. An existing file is re-read with the two-argument
        /// ReleaseFileInfo constructor, which names it relative to path, then compared by name,
        /// size and version.
        /// </summary>
        public Collection<string> CheckFiles(string path)
        {
            Collection<string> updateFiles = new Collection<string>();
            foreach (ReleaseFileInfo released in Files)
            {
                string checkFile = Path.Combine(path, released.FileName);
                if (!File.Exists(checkFile))
                {
                    updateFiles.Add(checkFile);
                }
                else
                {
                    ReleaseFileInfo cur = new ReleaseFileInfo(path, checkFile);
                    if (!released.Equals(cur))
                    {
                        updateFiles.Add(checkFile);
                    }
                }
            }
            return updateFiles;
        }
    }
}
