using System;
using System.Diagnostics;
using System.IO;

namespace QuabeLor.Applications
{
    /// <summary>
    /// The running application and its logs: files under the application's folder (Logs/), one
    /// for the application and one per custom key.
    /// </summary>
    public class MioApplicationBase
    {
        private static readonly object LogLock = new object();

        public static MioApplicationBase Current { get; private set; }

        /// <summary>The operator of reports run by the web service: none is logged in.</summary>
        public static long GetOperadorID()
        {
            return 0;
        }

        /// <summary>The school year of the reports: the current one.</summary>
        public static long AnoLectivoReports
        {
            get { return QuabeLor.Sige3.Business.Sige3AppBase.AnoLectivoID; }
        }

        public static void Run(MioApplicationBase app)
        {
            Current = app;
            Log("Start " + app.GetType().Name);
        }

        private static void Write(string file, string text)
        {
            lock (LogLock)
            {
                var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, file), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
            }
        }

        public static void Log(string message)
        {
            Log(message, EventLogEntryType.Information);
        }

        public static void Log(string message, EventLogEntryType type)
        {
            Write("Application.log", type + " " + message);
        }

        public static void Log(Exception ex)
        {
            Log(ex.ToString(), EventLogEntryType.Error);
        }

        public static void LogCustomInFile(string fileKey, string text)
        {
            Write(fileKey + ".log", text);
        }
    }
}
