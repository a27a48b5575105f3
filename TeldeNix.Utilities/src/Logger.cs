/*
 * Keeps one shared logger, created lazily by Instance, that filters messages by LogLevel and
 * formats each as a bracketed timestamp, a level word and the text. With the FILE target each line
 * is appended to FileName, opening and closing the file for every message.
 */
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace TeldeNix.Utilities
{
    public class Logger
    {
        private static Logger _logger = null;       

        public enum TargetType
        {
            CONSOLE,
            FILE,
        }
        private TargetType _targetTp = TargetType.CONSOLE;

        /// <summary>
        /// Threshold: 0 drops everything, 1 keeps Error, 2 adds Info, and 3 or more adds Debug.
        /// Example: with 2, LError and LInfo write but LDebug does not.
        /// </summary>
        private int _logLevel = 3;

        private string _fileName = "";
       
        private Logger() { }

        public static Logger Instance()
        {
            if (_logger == null)
                _logger = new Logger();

            return _logger;
        }

        public TargetType TargetTp
        {
            get { return _targetTp; }
            set { _targetTp = value; }
        }

        public int LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }

        public string FileName
        {
            get
            {
                // On the first read with no name set, falls back to log.txt relative to the
                // current directory and creates it empty if missing.
                if (_fileName == "")
                {
                    _fileName = "log.txt";

                    if (!File.Exists(_fileName))
                    {
                        FileStream fs = File.Create(_fileName);
                        if (fs != null)
                            fs.Close();
                    }
                }

                return _fileName;
            }
            set { _fileName = value; }
        }

        public void LError(string str)
        {
            if (LogLevel > 0)
                Out(str, " Error ");
        }

        public void LInfo(string str)
        {
            if (LogLevel > 1)
                Out(str, " Info ");
        }

        public void LDebug(string str)
        {
            if (LogLevel > 2)
                Out(str, " Debug ");
        }

        private void Out(string str, string level)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[").Append(DateUtil.CurrtLongTime())
               .Append("] ")
               .Append(level)
               .Append(str);

            switch (TargetTp)
            {
                case TargetType.CONSOLE:
                    break;
                case TargetType.FILE:
                    StreamWriter log = null;
                    try
                    {
                        // An IOException, such as from a locked file, is caught here, so that
                        // message is lost rather than passed to the caller; finally still closes
                        // the writer.
                        log = File.AppendText(FileName);

                        log.WriteLine(sb.ToString());

                    }
                    
                    catch (IOException)
                    {
                        //log file may lock,not print.
                    }
                    finally
                    {
                        if (log != null)
                        {
                            log.Close();
                            log = null;
                        }
                    }

                    break;
            }
        }
    }
}
