// Stand-in for the outside LogEncryption library, which no package registry serves. It keeps the
// members GarvoTia calls and writes a plain text log: it encrypts nothing.
using System;
using System.IO;

namespace LogEncryption
{
    public class LogHelper
    {
        private static readonly object writeLock = new object();
        private readonly string logPath;

        /// <summary>
        /// Logs to name.log beside the program; result is 0 once the logger is ready.
        /// </summary>
        public LogHelper(ref int result, string name, float version)
        {
            logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".log");
            result = 0;
        }

        public int Info(string logString)
        {
            return Write("INFO", logString);
        }

        public int Error(Exception ex)
        {
            return Write("ERROR", ex.ToString());
        }

        private int Write(string level, string text)
        {
            // Callers log from several threads at once; one lock keeps their lines whole.
            lock (writeLock)
            {
                File.AppendAllText(logPath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, text, Environment.NewLine));
            }
            return 0;
        }
    }
}
