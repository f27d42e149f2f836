using System;
using System.IO;

namespace NetBackOfficeUpdate
{
    /// <summary>
    /// Appends each entry, with its time, to NetBackOfficeUpdate.log beside the program.
    /// </summary>
    static class LogWriter
    {
        static readonly string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NetBackOfficeUpdate.log");

        public static void WriteLog(Exception ex)
        {
            WriteLog(ex.ToString());
        }

        public static void WriteLog(string message)
        {
            File.AppendAllText(logFile, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
