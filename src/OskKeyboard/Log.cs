using System;
using System.IO;

namespace OskKeyboard
{
    internal static class Log
    {
        /// <summary>Appends the message as a line to the log file beside the program.</summary>
        internal static void LogInfo(string message)
        {
            File.AppendAllText(Path.ChangeExtension(typeof(Log).Assembly.Location, ".log"), message + Environment.NewLine);
        }
    }
}
