/*
 * Produces a name not already taken by trying prefix + "(" + i + ")" + the original name for i =
 * 1, 2, and so on. The subclasses differ only in where the taken names come from: the files or the
 * subdirectories in the folder of the given path, or a list fixed at construction.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace TeldeNix.Utilities
{
    public abstract class DupNameProvider : INameProvider
    {
        public abstract string CreateName(string prefix,string fullpath);
        /// <summary>
        /// Matches are exact and case-sensitive. Example: prefix "Dup", appender "a.txt" and an
        /// existing "Dup(1)a.txt" give "Dup(2)a.txt". Each pass resets dup and clears the buffer
        /// before building the next candidate.
        /// </summary>
        public string DuplicateName(string prefix, string appender, string[] existNames)
        {
            int i = 1;
            StringBuilder buf = new StringBuilder();
            string name = "";

            bool dup = false;
            do
            {
                dup = false;

                buf.Remove(0, buf.Length);

                buf.Append(prefix).Append("(").Append(i).Append(")").Append(appender);
                name = buf.ToString();

                foreach(string n in existNames)
                {
                    if (n == name)
                    {
                        dup = true;
                        break;
                    }
                }
                i++;

            } while (dup);

            return name;
        }
    }
    public class FileNameProvider : DupNameProvider
    {
        public override string CreateName(string prefix,string fullpath)
        {
            string[] files = new string[0];
            try
            {
                // If listing fails, the empty catch leaves files empty and the (1) candidate is
                // returned. Names are cut to bare file names so they compare with the candidates.
                files = Directory.GetFiles(Path.GetDirectoryName(fullpath));
                for (int i = 0; i < files.Length; i++)
                {
                    files[i] = Path.GetFileName(files[i]);
                }
            }
            catch
            { }

            return DuplicateName(prefix,Path.GetFileName(fullpath), files);
        }
    }
    public class DirNameProvider : DupNameProvider
    {
        public override string CreateName(string prefix, string fullpath)
        {
            string[] dirs = new string[0];
            try
            {
                dirs = Directory.GetDirectories(Path.GetDirectoryName(fullpath));
                for (int i = 0; i < dirs.Length; i++)
                {
                    dirs[i] = Path.GetFileName(dirs[i]);
                }
            }
            catch
            { }

            return DuplicateName(prefix, Path.GetFileName(fullpath), dirs);
        }
    }

    public class NameProvider : DupNameProvider
    {
        private string[] _existNames;
        public NameProvider(string[] names)
        {
            // Keeps the caller's array itself, so later changes to it change the names checked;
            // the collection constructor copies instead.
            _existNames = names;
        }
        public NameProvider(ICollection<string> names)
        {
            _existNames = new List<string>(names).ToArray();
        }

        public override string CreateName(string prefix,string name)
        {
            return DuplicateName(prefix, name, _existNames);
        }
    }
}
