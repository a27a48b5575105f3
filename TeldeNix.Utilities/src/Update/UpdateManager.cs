/*
 * Checks for and downloads application updates from a server. CheckUpdate downloads the server's
 * release description, compares it with the local one and saves the list of files that differ.
 * OnlineUpdate then downloads each listed file into a download folder. Both report progress
 * through an optional BackgroundWorker, share one lazily created instance, and send every transfer
 * through WebServiceManager, turning any download failure into false.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.IO;
using TeldeNix.Utilities.WebService;

namespace TeldeNix.Utilities.Update
{
    public class UpdateManager
    {
        #region 变量定义

        /// <summary>
        /// When this is set, its WorkerReportsProgress must be true, because
        /// BackgroundWorker.ReportProgress throws otherwise.
        /// </summary>
        private BackgroundWorker _bgWorker;
        /// <summary>
        /// 在线更新函数中使用，用于报告进度
        /// </summary>
        public BackgroundWorker BgWorker
        {
            get
            {
                return _bgWorker;
            }
            set
            {
                _bgWorker = value;
            }
        }

        #endregion

        #region 构造函数

        private UpdateManager() { }

        private static UpdateManager updateManager = null;

        /// <summary>
        /// Creates the single instance on the first call; later calls return the same object
        /// together with its BgWorker.
        /// </summary>
        public static UpdateManager Instance()
        {
            if (updateManager == null)
                updateManager = new UpdateManager();

            return updateManager;
        }

        #endregion

        #region 更新函数

        public bool OnlineUpdate(string downloadPath, string onlineUpdateUrl, HttpProxy proxy, ProductInfo diff)
        {
            try
            {
                for (int i = 0; i < diff.Files.Count; i++)
                {
                    string localpathfile = diff.Files[i].FileName;

                    // A file named update.exe, compared without case, is first also downloaded to
                    // its bare name relative to the current directory. A failure there stops the
                    // whole update.
                    if ("update.exe" == localpathfile.ToLower() &&
                        !DownloadFile(onlineUpdateUrl + "\\" + diff.Files[i].FileName, localpathfile, proxy))
                    {
                        return false;
                    }

                    localpathfile = System.IO.Path.Combine(downloadPath, diff.Files[i].FileName);
                    // Throws when the combined path resolves outside downloadPath, for example for
                    // a name containing .. segments.
                    if (!IsInsideFolder(downloadPath, localpathfile))
                    {
                        throw new Exception("The update file path is outside the download folder: " + diff.Files[i].FileName);
                    }
                    buildPath(localpathfile);

                    // Progress is reported before each download, so four files report 0, 25, 50
                    // and 75; 100 is not reported here.
                    ReportProgress(100 * i / diff.Files.Count);

                    // A failed file returns false at once, and files downloaded before it stay on
                    // disk.
                    if (!DownloadFile(onlineUpdateUrl + "\\" + diff.Files[i].FileName, localpathfile, proxy))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (WebException webEx)
            {
                // A WebException is shown in a message box before it is rethrown to the caller.
                System.Windows.Forms.MessageBox.Show(webEx.Message);
                throw webEx;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool CheckUpdate(string onlineurl, string localdir,string releasefile,string readmefile,string updatefile, string configurePath, HttpProxy proxy)
        {
            string fromrelease = System.IO.Path.Combine(onlineurl, releasefile);
            string torelease = System.IO.Path.Combine(localdir, releasefile);
            string fromreadme = System.IO.Path.Combine(onlineurl, readmefile);
            string toreadme = System.IO.Path.Combine(localdir, readmefile);
            string toupdate = System.IO.Path.Combine(localdir, updatefile);

            try
            {
                if (!DownloadFile(fromrelease, torelease, proxy))
                {
                    ReportProgress(0);
                    return false;
                }

                //删除更新列表文件
                if (System.IO.File.Exists(toupdate))
                    System.IO.File.Delete(toupdate);

                ProductInfo onlineRelease = new ProductInfo();
                onlineRelease.Load(torelease);

                // Without a local release, every entry of the online release is treated as needing
                // an update.
                ProductInfo updateFileList = onlineRelease;

                //如果本地文件存在，那么更新列表为   在线版本 - 本地版本 得到差集
                if (System.IO.File.Exists(releasefile))
                {
                    // The local release is looked up by releasefile alone, relative to the current
                    // directory, not inside localdir.
                    ProductInfo localRelease = new ProductInfo();
                    localRelease.Load(releasefile);
                    updateFileList = onlineRelease.Compare(localRelease);                    
                }

                if (updateFileList != null)         //有差集, 或者 有空集（记录被修改）
                {
                    updateFileList.Save(localdir, updatefile); //更新需要下载文件列表
                    // The readme download result is ignored, so a missing readme does not stop the
                    // update.
                    DownloadFile(fromreadme, toreadme, proxy);
                    ReportProgress(100);
                    return true;
                }
                else
                {
                    //没有更新
                    System.IO.Directory.Delete(localdir, true);
                    // By this point localdir has been removed, including the release file just
                    // downloaded.
                    ReportProgress(0);
                    return false;
                }
            }
            catch (WebException webEx)
            {
                throw webEx;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            // Both paths are made absolute and the root gets a trailing separator, so with base
            // C:\dl a path in C:\dl2 does not match. An empty base means the current directory,
            // and case is ignored.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        private void ReportProgress(int i)
        {
            if (BgWorker != null)
                BgWorker.ReportProgress(i);
        }

        /// <summary>
        /// Every exception, WebException included, becomes false here, so the callers' WebException
        /// handlers never see download errors.
        /// </summary>
        private bool DownloadFile(string url, string fileName, HttpProxy proxy)
        {
            WebServiceManager wsMgr = WebServiceManager.Instance();
            try
            {
                wsMgr.DownLoadFile(url, fileName, proxy);
                return true;
            }
            catch
            {
                return false;
            }
        }

        //***********************************************************
        // 下载文件自动创建新的目录
        // 输入参数 filename 全路径
        //***********************************************************
        public void buildPath(string filename)
        {
            // Directory.CreateDirectory also creates any missing parent folders.
            string sDir = Path.GetDirectoryName(filename);
            if (!Directory.Exists(sDir))
                Directory.CreateDirectory(sDir);
        }
        #endregion
    }
}
