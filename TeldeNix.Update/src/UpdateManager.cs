/*
 * Singleton that applies an update already downloaded to a folder. LocalUpdate loads the update
 * description from that folder, checks that every listed file is there, backs up the current
 * copies into a bakup subfolder, copies the new files over them, and restores from the backup if
 * copying fails. Target files are addressed by their relative names, so they resolve against the
 * process's current directory. An update.exe entry is skipped when backing up, copying and
 * restoring.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace TeldeNix.Update
{
    public class UpdateManager
    {
        private BackgroundWorker _bgWorker;
        public BackgroundWorker BgWorker
        {
            get { return _bgWorker; }
            set { _bgWorker = value; }
        }

        private Logger logger = Logger.Instance();

        private static UpdateManager updateManager;

        private UpdateManager()
        { }

        public static UpdateManager Instance()
        {
            if (updateManager == null)
            {
                updateManager = new UpdateManager();
            }
            return updateManager;
        }


        /// <summary>
        /// updateInfoFile and releaseInfoFile are names inside downloadPath; the release info file
        /// is also backed up and replaced in the current directory.
        /// </summary>
        public void LocalUpdate(string downloadPath, 
            string updateInfoFile, string releaseInfoFile, string configurePath)
        {
            logger.LInfo("start local update");
            //process of update
            string releasePath = Path.Combine(downloadPath, releaseInfoFile);
            string updatePath = Path.Combine(downloadPath, updateInfoFile);
            bool backupOk = false;
            bool copyOk = false;

            //release the files to the root path            
            logger.LInfo("Start LocalUpdate. " + updatePath);
            // Without the update description nothing is backed up or copied.
            if (!File.Exists(updatePath))
            {
                logger.LInfo("update.xml Not Found");
                return;
            }
            string bakpath = Path.Combine(downloadPath, "bakup");
            ProductInfo releaseInfo = new ProductInfo();
            if (!releaseInfo.Load(updatePath))
            {
                logger.LInfo("Load update file failure.");
                copyOk = false;
                return;
            }

            //check
            bool isError = false;
            // Stops at the first listed file missing from downloadPath; isError then skips backup
            // and copy, so the current files stay untouched.
            foreach (ReleaseFileInfo released in releaseInfo.Files)
            {
                if (!File.Exists(Path.Combine(downloadPath, released.FileName)))
                {
                    isError = true;
                    logger.LInfo("Files needed to update incorrect.");
                    break;
                }
            }

            if (!isError)// step 1 back and update
            {
                try
                {
                    logger.LInfo("Load update file successfully.");
                    // Any exception from here on, in the backup loop or the extra copies, leaves
                    // backupOk false.
                    Directory.CreateDirectory(bakpath);
                    foreach (ReleaseFileInfo released in releaseInfo.Files)
                    {//copy file
                        logger.LInfo("Copying Files...");
                        string file = released.FileName;
                        if (File.Exists(file) && !("update.exe".Equals(file.ToLower())))//备份存在部分
                        {
                            // Names with folders, such as lib\a.dll, need the matching folder
                            // under bakpath before the copy.
                            buildPath(Path.Combine(bakpath, file));
                            File.Copy(file, Path.Combine(bakpath, file), true);
                        }
                    }
                    if (File.Exists(releaseInfoFile))
                    {
                        File.Copy(releaseInfoFile, Path.Combine(bakpath, releaseInfoFile), true);
                    }
                    if (File.Exists("readme.txt"))
                    {
                        File.Copy("readme.txt", Path.Combine(bakpath, "readme.txt"), true);
                    }


                    backupOk = true;
                }
                catch
                {
                    backupOk = false;
                }


                try
                {//Copy new version
                    // Copying runs only after a complete backup, so the rollback can restore every
                    // listed file that existed before.
                    if (backupOk)
                    {
                        foreach (ReleaseFileInfo released in releaseInfo.Files)
                        {//copy file
                            string releasefile = released.FileName;

                            // buildPath would call Directory.CreateDirectory with an empty string
                            // for a bare name, so folders are only built when the name has one.
                            if (Path.GetDirectoryName(releasefile) != "")//构建目录
                            {
                                buildPath(releasefile);
                            }
                            if (!("update.exe".Equals(releasefile.ToLower())))//如果不是删除update文件 防止锁住 自己
                            {
                                File.Copy(Path.Combine(downloadPath, releasefile), releasefile, true);

                            }
                        }
                        string releasefilepath = Path.Combine(downloadPath, releaseInfoFile);
                        string readmepath = Path.Combine(downloadPath, "readme.txt");
                        // Unlike readme.txt this copy has no existence check, so a release info
                        // file missing from downloadPath throws and triggers the rollback.
                        File.Copy(releasefilepath, releaseInfoFile, true);
                        if (File.Exists(readmepath))
                        {
                            File.Copy(readmepath, "readme.txt", true);
                        }


                        copyOk = true;
                    }
                }
                catch (Exception)
                {//copy error
                    copyOk = false;
                }
                // After a failed backup nothing was copied, so only the partial backup folder is
                // removed.
                if (!(backupOk))//bak fail
                {
                    Directory.Delete(bakpath, true);
                }
                else if (!(copyOk))//copy fail
                {
                    // Rollback: a file with a backup is restored, and one without a backup did not
                    // exist before and is deleted. Exceptions here are not caught and reach the
                    // caller.
                    logger.LInfo("LocalUpdate failed");
                    //robacks the version
                    foreach (ReleaseFileInfo released in releaseInfo.Files)
                    {//copy file
                        string file = released.FileName;
                        if ("update.exe".Equals(file.ToLower()))//neither backed up nor copied: the running updater stays
                        {
                            continue;
                        }
                        if (!File.Exists(Path.Combine(bakpath, file)))//不备份存在部分
                        {
                            File.Delete(file);
                        }
                        else
                        {
                            File.Copy(Path.Combine(bakpath, file), file, true);
                        }
                    }
                    // The release info file and readme.txt are restored only when they had been
                    // backed up.
                    if (File.Exists(Path.Combine(bakpath, releaseInfoFile)))
                    {
                        File.Copy(Path.Combine(bakpath, releaseInfoFile), releaseInfoFile, true);
                    }
                    if (File.Exists(Path.Combine(bakpath, "readme.txt")))
                    {
                        File.Copy(Path.Combine(bakpath, "readme.txt"), "readme.txt", true);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards progress only when a BackgroundWorker has been assigned; otherwise the call is
        /// ignored.
        /// </summary>
        private void ReportProgress(int i)
        {
            if (BgWorker != null)
            {
                BgWorker.ReportProgress(i);
            }
        }
        /// <summary>
        /// 构建目录
        /// </summary>
        /// <param name="filename"></param>
        public void buildPath(string filename)
        {
            // Takes the folder part of filename and creates it, with any missing parents, when
            // absent.
            string directory = Path.GetDirectoryName(filename);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
