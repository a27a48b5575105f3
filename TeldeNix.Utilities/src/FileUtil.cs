using System.IO;
namespace TeldeNix.Utilities
{
    public class FileUtil
    {
        /// <summary>
        /// copy file from src to des
        /// </summary>
        /// <param name="srcfile">source file</param>
        /// <param name="desfile">des file</param>
        /// <param name="oper"> when des file extist,DELETE,RENAME or NONE </param>
        /// <returns>return new name of des file</returns>
        public static string CopyFile(string srcfile, string desfile, OPERTYPE oper)
        {
            if (!File.Exists(srcfile))
            {
                return "";//src file not exist. not possible;
            }

            if (File.Exists(desfile))
            {
                //des file already exist;
                if (oper == OPERTYPE.DELETE)
                    File.Delete(desfile);

                // RENAME picks the lowest free "Dup(n)" + original file name in the same
                // directory.
                if (oper == OPERTYPE.RENAME)
                    desfile = Path.Combine(Path.GetDirectoryName(desfile), GenNewName("Dup",desfile, new FileNameProvider()));

                if (oper == OPERTYPE.NONE)
                    return "";
            }

            // GetFullPath gives a bare file name a real directory. Without it, GetDirectoryName
            // would return "" for that name.
            if(!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(desfile))))
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(desfile)));

            // Without the overwrite flag, File.Copy throws if the target exists again by now.
            File.Copy(srcfile, desfile);
            return desfile;
        }

        /// <summary>
        /// create a new file
        /// </summary>
        /// <param name="file">target file</param>
        /// <param name="oper"> when des file extist,DELETE,RENAME or NONE </param>
        /// <returns>return new name of des file</returns>
        public static string CreateFile(string file, OPERTYPE oper)
        {
            if (File.Exists(file))
            {
                //src file already exist;
                if (oper == OPERTYPE.DELETE)
                    File.Delete(file);

                if (oper == OPERTYPE.RENAME)
                    file = Path.Combine(Path.GetDirectoryName(file), GenNewName("New", file, new FileNameProvider()));

                if (oper == OPERTYPE.NONE)
                    return "";
            }

            if(!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(file))))
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));

            // Closing the stream releases the handle and leaves an empty file.
            FileStream fs = File.Create(file);
            if (fs != null)
                fs.Close();

            return file;
        }
        
        /// <summary>
        /// delete a file
        /// </summary>
        /// <param name="file">target file</param>
        public static void DeleteFile(string file)
        {
            if (File.Exists(file))
                File.Delete(file);
        }

        public static string GenNewName(string prefix,string fullpath, INameProvider provider)
        {
            return provider.CreateName(prefix, fullpath);
        }

        public enum OPERTYPE
        {
            DELETE,
            RENAME,
            NONE,
        }
    }
}
