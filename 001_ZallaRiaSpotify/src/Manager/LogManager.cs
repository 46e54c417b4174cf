/*
 * Appends timestamped error and info lines to two fixed log files on disk. Each call opens the
 * file, appends one entry and closes it again, and any exception while writing is swallowed, so a
 * failed write does not reach the caller.
 */
using System;
using System.IO;

namespace ZallaRia.Spotify.Manager
{
    public class LogManager
    {
        /// <summary>
        /// Every access creates a new instance; the class keeps no state.
        /// </summary>
        public static LogManager Instance
        {
            get
            {
                return new LogManager();
            }
        }

        public void LogError(String message, Exception ex)
        {
            try
            {
                using (StreamWriter sw = File.AppendText((@"D:\hshome\webuser\site.example\error.log")))
                {
                    // Entry layout: local time, message, exception message, then the stack trace
                    // on the following line.
                    sw.WriteLine(DateTime.Now + " - " + message + " - " + ex.Message + "\n" + ex.StackTrace);
                    sw.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public void LogInfo(String message)
        {
            try
            {
                using (StreamWriter sw = File.AppendText((@"D:\hshome\webuser\site.example\info.log")))
                {
                    sw.WriteLine(DateTime.Now + " - " + message);
                    sw.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
