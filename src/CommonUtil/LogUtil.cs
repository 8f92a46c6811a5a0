/*
 * Appends timestamped lines to one log file per name in a Log folder under the program's base
 * directory.
 */
using System;
using System.IO;

namespace CommonUtil
{
    public class LogUtil
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// 写日志：程序目录下 Log/{logName}.log
        /// </summary>
        public static void Info(string msg, string logName)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Log");
            // The static lock keeps writers in this process from interleaving their lines. The
            // folder is created inside the lock, so it is there again even if it was removed
            // between calls.
            lock (_lock)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, logName + ".log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg + Environment.NewLine);
            }
        }
    }
}
