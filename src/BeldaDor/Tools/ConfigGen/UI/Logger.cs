/*
 * Appends timestamped lines to ConfigGen.log in the application base directory. Error always
 * writes. Debug writes only when appSettings "Debug" parses as true, and a missing or blank value
 * means false. A non-boolean value, or any failure to open or write the log, is silently ignored.
 */
using System;
using System.IO;
using System.Configuration;

namespace BeldaDor.Tools.ConfigGen.UI
{
    public static class Logger
    {
        private const string logFile = "ConfigGen.log";

        public static void Error(string format, params string[] args)
        {
            Write("[ERROR] [" + DateTime.Now + "] " + string.Format(format, args));
        }

        public static void Debug(string format, params string[] args)
        {
            try
            {
                var debug = false;
                var section = ConfigurationManager.AppSettings["Debug"];
                if (!string.IsNullOrWhiteSpace(section))
                {
                    debug = bool.Parse(section);
                }
                if (debug)
                {
                    Write("[DEBUG] [" + DateTime.Now + "] " + string.Format(format, args));
                }
            }
            catch
            {
                
            }
        }

        private static void Write(string msg)
        {
            try
            {
                using (var writer = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logFile), true))
                {
                    writer.WriteLine(msg);
                }
            }
            catch
            {
                
            }
        }
    }
}
