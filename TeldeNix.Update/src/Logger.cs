using System.Text;
using System.IO;

namespace TeldeNix.Update
{
    /// <summary>
    /// Logger: with TargetTp = FILE, appends each line to the log file
    /// </summary>
    public class Logger
    {
        private static Logger _logger;
        private TargetType _targetTp;
        private int _logLevel = 3;
        private string _fileName = "";

        private Logger() { }

        public static Logger Instance()
        {
            if (_logger == null)
            {
                _logger = new Logger();
            }
            return _logger;
        }

        /// <summary>
        /// Log target type
        /// </summary>
        public TargetType TargetTp
        {
            get { return _targetTp; }
            set { _targetTp = value; }
        }
        /// <summary>
        /// Level of Logger
        /// </summary>
        public int LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }

        /// <summary>
        /// The log file while TargetType = FILE
        /// </summary>
        public string FileName
        {
            get
            {
                if ("" == _fileName)
                {
                    _fileName = "log.txt";
                    if (!File.Exists(_fileName))
                    {
                        FileStream fs = File.Create(_fileName);
                        if (fs != null) { fs.Close(); }
                    }
                }
                return _fileName;
            }
            set { _fileName = value; }
        }


        /// <summary>
        /// log error info
        /// </summary>
        /// <param name="str">string to be printed</param>
        public void LError(string str)
        {
            if (LogLevel > 2)
            {
                Out(str, " Error ");
            }
        }

        /// <summary>
        /// log infomation
        /// </summary>
        /// <param name="str">string to be printed</param>
        public void LInfo(string str)
        {
            if (LogLevel > 1)
            {
                Out(str, " Info ");
            }
        }

        /// <summary>
        /// log debug info,
        /// usually show the process of the program
        /// </summary>
        /// <param name="str">string to be printed</param>
        public void LDebug(string str)
        {
            Out(str, " Debug ");
        }

        private void Out(string str, string level)
        {
            StringBuilder format = new StringBuilder();
            format.Append(level).Append(str);
            switch (TargetTp)
            {
                case TargetType.CONSOLE:
                    break;
                case TargetType.FILE:
                    StreamWriter sw = null;
                    try
                    {
                        sw = File.AppendText(FileName);
                        sw.WriteLine(format);
                    }
                    catch (IOException)
                    {
                    }
                    finally
                    {
                        if (sw != null) { sw.Close(); sw = null; }
                    }
                    break;
            }
        }

        public enum TargetType
        {
            CONSOLE,
            FILE
        };
    }

}
