/*
 * Describes one product release: name, version, build, revision and a list of ReleaseFileInfo
 * entries, kept as an XML file with /release/product values and /release/files/file attributes.
 * Load reads that layout through XmlUtil, and both Save overloads write it; one of them also
 * copies files into the release folder. Compare decides whether one release is newer than another
 * and returns only the files the other lacks. CheckFiles checks an installed folder against the
 * entries. Entries are matched by ReleaseFileInfo.Equals, i.e. name, size and version.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;


namespace TeldeNix.Utilities
{
    public class ProductInfo
    {
        private string _productName = "";
        private string _productVersion = "";
        private string _productBuild = "";
        private string _productReversion = "";
        private Collection<ReleaseFileInfo> _files;

        private string _sourcePath;

        public ProductInfo()
        {
            _files = new Collection<ReleaseFileInfo>();
        }

        /// <summary>
        /// Entries are new ReleaseFileInfo copies, so Compare can remove them from the copy without
        /// touching the source. SourcePath and each entry's FilePath are not carried over.
        /// </summary>
        public ProductInfo(ProductInfo productInfo)
        {
            ProductName = productInfo.ProductName;
            ProductVersion = productInfo.ProductVersion;
            ProductBuild = productInfo.ProductBuild;
            ProductReversion = productInfo.ProductReversion;

            _files = new Collection<ReleaseFileInfo>();

            for (int i = 0; i < productInfo.Files.Count; i++)
            {
                this.Files.Add(new ReleaseFileInfo(productInfo.Files[i]));
            }
        }

        /// <summary>
        /// Load release file. it's a xml format.
        /// </summary>
        /// <param name="file">release file path</param>
        public bool Load(string file)
        {
            // Either returns true or throws: a missing file gives ArgumentException, and any read
            // or parse failure is rethrown.
            if (!File.Exists(file))
                throw new ArgumentException("file not exist!");
            
            try
            {
                XmlUtil xmlUtil = new XmlUtil(file);
                ProductName = xmlUtil.GetXmlNodeValue("/release/product/name");
                ProductVersion = xmlUtil.GetXmlNodeValue("/release/product/version");
                ProductBuild = xmlUtil.GetXmlNodeValue("/release/product/build");
                ProductReversion = xmlUtil.GetXmlNodeValue("/release/product/reversion");
                _files = new Collection<ReleaseFileInfo>();
                // Name i pairs with file[i + 1] because XPath positions start at 1. The file list
                // is replaced. lastupdate is parsed by Convert.ToDateTime in the current culture,
                // since Save writes only the date in that culture.
                string[] files = xmlUtil.GetXmlNodesValue("/release/files/file", "name");
                for (int i = 0; i < files.Length; i++)
                {
                    ReleaseFileInfo fileInfo = new ReleaseFileInfo();

                    fileInfo.FileName = files[i];
                    fileInfo.FileSize = long.Parse(xmlUtil.GetXmlNodeValue(
                        "/release/files/file[" + (i + 1) + "]", "size"));
                    fileInfo.Version = xmlUtil.GetXmlNodeValue(
                        "/release/files/file[" + (i + 1) + "]", "version");
                    fileInfo.LastModifyDate = Convert.ToDateTime(xmlUtil.GetXmlNodeValue(
                        "/release/files/file[" + (i + 1) + "]", "lastupdate"));

                    Files.Add(fileInfo);
                    
                }
            }
            catch (Exception e)
            {               
                throw e;
            }

            return true;
        }


        public string ProductName
        {
            get { return _productName; }
            // Null becomes "" here and in ProductVersion, but not in ProductBuild or
            // ProductReversion, which Compare parses as numbers.
            set { _productName = value == null ? string.Empty : value; }
        }

        public string ProductVersion
        {
            get { return _productVersion; }
            set { _productVersion = value == null ? string.Empty : value; }
        }

        public string ProductBuild
        {
            get { return _productBuild; }
            set { _productBuild = value; }
        }

        public string ProductReversion
        {
            get { return _productReversion; }
            set { _productReversion = value; }
        }

        public Collection<ReleaseFileInfo> Files
        {
            get
            {   return _files; }
        }

        public string SourcePath
        {
            get { return _sourcePath; }
            set { _sourcePath = value; }
        }

        /// <summary>
        /// Save to release file to release path
        /// </summary>
        /// <param name="path">release path</param>
        /// <param name="rel">126.rel</param>
        public void Save(string path, string rel)
        {
            string file = Path.Combine(path, rel);
            if (File.Exists(file))
                File.Delete(file);

            
            XmlUtil.WriteXmlOnlyRoot("release", file);

            XmlUtil xmlUtil = new XmlUtil(file);
                
            xmlUtil.AddParentNode("product");
            xmlUtil.AddChildNode("/release/product", "name");
            xmlUtil.AddChildNode("/release/product", "version");
            xmlUtil.AddChildNode("/release/product", "build");
            xmlUtil.AddChildNode("/release/product", "reversion");

            xmlUtil.SetXmlNodeValue("/release/product/name", ProductName);
            xmlUtil.SetXmlNodeValue("/release/product/version", ProductVersion);
            xmlUtil.SetXmlNodeValue("/release/product/build", ProductBuild);
            xmlUtil.SetXmlNodeValue("/release/product/reversion", ProductReversion);


            // Must exist before SaveAndMove runs, since each call appends under /release/files.
            xmlUtil.AddParentNode("files");
            for (int i = 0; i < Files.Count; i++)
            { 
                SaveAndMove(path, xmlUtil, Files[i]);
            }
            xmlUtil.SaveXmlDocument();
        }

        public void SaveAndMove(string desdir, XmlUtil xmlUtil, ReleaseFileInfo ReleaseFileInfo)
        {
            // The new element is then addressed as file[last()], so every attribute lands on the
            // entry just added.
            xmlUtil.AddChildNode("/release/files", "file");
            xmlUtil.AddAttribute("/release/files/file[last()]", "name");
            xmlUtil.AddAttribute("/release/files/file[last()]", "size");
            xmlUtil.AddAttribute("/release/files/file[last()]", "version");
            xmlUtil.AddAttribute("/release/files/file[last()]", "lastupdate");

            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "name", ReleaseFileInfo.FileName);
            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "size", ReleaseFileInfo.FileSize.ToString());
            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "version", ReleaseFileInfo.Version);
            xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "lastupdate", ReleaseFileInfo.LastModifyDate.ToShortDateString());

            // Copies to desdir/FileName, overwriting, only when a source path is set. Entries from
            // Load or from the copy constructor have an empty FilePath and are only listed.
            if (ReleaseFileInfo.FilePath != null && ReleaseFileInfo.FilePath != "")
                File.Copy(ReleaseFileInfo.FilePath, Path.Combine(desdir, ReleaseFileInfo.FileName), true);
        }

        /// <summary>
        /// Writes srcdir/rel without copying anything. Each entry is named by its path relative to
        /// srcdir, and entries whose relative path ends with any filter are left out.
        /// </summary>
        public void Save(string srcdir, string rel, string[] filters)
        {
            string file = Path.Combine(srcdir, rel);
            if (System.IO.File.Exists(file))
                System.IO.File.Delete(file);

            
            XmlUtil.WriteXmlOnlyRoot("release", file);

            XmlUtil xmlUtil = new XmlUtil(file);
                
            xmlUtil.AddParentNode("product");
            xmlUtil.AddChildNode("/release/product", "name");
            xmlUtil.AddChildNode("/release/product", "version");
            xmlUtil.AddChildNode("/release/product", "build");
            xmlUtil.AddChildNode("/release/product", "reversion");

            xmlUtil.SetXmlNodeValue("/release/product/name", ProductName);
            xmlUtil.SetXmlNodeValue("/release/product/version", ProductVersion);
            xmlUtil.SetXmlNodeValue("/release/product/build", ProductBuild);
            xmlUtil.SetXmlNodeValue("/release/product/reversion", ProductReversion);


            xmlUtil.AddParentNode("files");
            for (int i = 0; i < Files.Count; i++)
            {


                string rPath = Files[i].FilePath;
                // Example: srcdir C:\app and FilePath C:\app\bin\a.dll give bin\a.dll; a path
                // outside srcdir stays whole.
                rPath = rPath.Replace(srcdir + Path.DirectorySeparatorChar, null);
                if (!Filter(rPath, filters))
                {
                    xmlUtil.AddChildNode("/release/files", "file");
                    xmlUtil.AddAttribute("/release/files/file[last()]", "name");
                    xmlUtil.AddAttribute("/release/files/file[last()]", "size");
                    xmlUtil.AddAttribute("/release/files/file[last()]", "version");
                    xmlUtil.AddAttribute("/release/files/file[last()]", "lastupdate");

                    xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "name", rPath);
                    xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "size", Files[i].FileSize.ToString());
                    xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "version", Files[i].Version);
                    xmlUtil.SetXmlNodeValue("/release/files/file[last()]", "lastupdate", Files[i].LastModifyDate.ToShortDateString());
                }
            }

            xmlUtil.SaveXmlDocument();
        }

        private bool Filter(string file, string[] filters)
        {
            for (int i = 0; i < filters.Length; i++)
            {
                // Case-sensitive suffix match, so ".pdb" drops a.pdb but not a.PDB.
                if (file.EndsWith(filters[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Compare each other,return difference info
        /// </summary>
        /// <param name="des"></param>
        /// <returns>difference</returns>
        public ProductInfo Compare(ProductInfo des)
        {
            return Compare(this, des);
        }

        /// <summary>
        /// Returns null when the names differ or when des is the same release or newer. Otherwise
        /// it returns a copy of src holding only the files des lacks, or null if none remain.
        /// </summary>
        public static ProductInfo Compare(ProductInfo src, ProductInfo des)
        {
            ProductInfo diff = new ProductInfo(src);


            //product
            if (src.ProductName != des.ProductName)
            {
                return null;
            }


            string[] srcVersions = src.ProductVersion.Split('.');
            string[] desVersions = des.ProductVersion.Split('.');

            // Parts are compared as integers over the length of des. Src 1.3 against des 1.2.9
            // breaks at 3 > 2, so src is newer. Src 1.2 against des 1.2.1 returns null. If des is
            // shorter, e.g. des 1.2 against src 1.2.1, the loop ends undecided and src counts as
            // newer because the strings differ.
            for (int i = 0; i < desVersions.Length; i++)
            {
                // the same leading parts and the installed version has more: it is newer
                if (i == srcVersions.Length || int.Parse(desVersions[i]) > int.Parse(srcVersions[i]))
                {
                    return null;
                }
                else if (int.Parse(desVersions[i]) < int.Parse(srcVersions[i]))
                {
                    break;
                }
            }

            // Build and then revision decide only when the version strings are identical; an equal
            // revision means des is up to date.
            if (src.ProductVersion == des.ProductVersion)
            {
                if (double.Parse(des.ProductBuild) > double.Parse(src.ProductBuild))
                {
                    return null;
                }
                else if (double.Parse(des.ProductBuild) == double.Parse(src.ProductBuild))
                {
                    if (double.Parse(des.ProductReversion) >= double.Parse(src.ProductReversion))
                        return null;
                }
            }

            //files
            Collection<ReleaseFileInfo> srcFiles = diff.Files;
            Collection<ReleaseFileInfo> desFiles = des.Files;
            for (int i = 0; i < srcFiles.Count; i++)
            {
                if (desFiles.Contains(srcFiles[i]))
                {
                    //old already exist,remove it
                    srcFiles.Remove(srcFiles[i]);
                    // Stepping back keeps the index on the element that moved into the freed slot.
                    // Example: src a(v2), b(v1) against des b(v1) leaves only a.
                    i--;
                }

            }

            if (srcFiles.Count == 0)
                return null;

            return diff;
        }


        /// <summary>
        /// Returns full paths under path for entries that are missing there or differ in name, size
        /// or version; an empty result means the folder matches.
        /// </summary>
        public Collection<string> CheckFiles(string path)
        {
            Collection<string> badfiles = new Collection<string>();

            foreach (ReleaseFileInfo file in Files)
            {
                string targetFile = Path.Combine(path, file.FileName);
                if (!File.Exists(targetFile))
                {
                    //not exist
                    badfiles.Add(targetFile);
                }
                else
                {

                    //check if file different
                    ReleaseFileInfo current = new ReleaseFileInfo(path, targetFile);

                    // current gets path as its parent, so its FileName is relative like the
                    // entry's, e.g. bin\a.dll, and Equals can compare the two.
                    if (!file.Equals(current))
                    {
                        badfiles.Add(targetFile);
                    }

                }


            }


            return badfiles;
        }
    }
}
