/*
 * Appends lines stamped with a "dd.MM.yyyy HH:mm:ss" timestamp and tagged INFO or ERROR to log.txt
 * in the directory DirectoryHelper reports, opening the file on every call; an exception is
 * written as its full ToString text.
 */
using rallaLin.Core.Helpers;
using System;
using System.IO;

namespace rallaLin.Core.Helper
{
    public static class LogHelper
    {
        public static void Info(string message)
        {
            File.AppendAllText(Path.Combine(DirectoryHelper.GetCurrentExecutableAssemblyDirectory(), "log.txt"), DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + ".   INFO: "+message + Environment.NewLine);
        }
        public static void Error(string message)
        {
            File.AppendAllText(Path.Combine(DirectoryHelper.GetCurrentExecutableAssemblyDirectory(), "log.txt"), DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + ".   ERROR: " + message + Environment.NewLine);
        }
        public static void Error(Exception ex)
        {
            Error(ex.ToString());
        }
    }
}
