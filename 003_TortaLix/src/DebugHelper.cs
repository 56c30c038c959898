/*
 * Appends timestamped lines to a text log, by default DebugHelper.txt beside the entry assembly,
 * through one lazily created shared instance; each write opens the file in append mode, writes one
 * line and closes it.
 */
using System;
using System.IO;
using System.Windows.Threading;
using System.Windows;
using System.Reflection;

namespace TortaLix
{
    class DebugHelper
    {
        static DebugHelper instance;
        private string szLogFilePath;

        public DebugHelper()
        {
            //Log路径属性设定。
            szLogFilePath = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\DebugHelper.txt";
        }

        public static DebugHelper Instance()
        {
            if (instance == null)
                instance = new DebugHelper();
            return instance;
        }

        public void WriteDebugString(string debugString)
        {
            StreamWriter sw = new StreamWriter(szLogFilePath, true);
            sw.WriteLine(GetNowTime() +  " " +debugString);
            sw.Dispose();
        }


        /// <summary>
        /// Same line format as the default log, but written to a file the caller chooses.
        /// </summary>
        public void WriteDebugString(string debugString, string filePath)
        {
            StreamWriter sw = new StreamWriter(filePath, true);
            sw.WriteLine(GetNowTime() + " " + debugString);
            sw.Dispose();

        }


        private string GetNowTime()
        {
            return $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}";
        }
    }
}
