// Stand-in for the outside Biblioteka library's logger: appends each entry to a log file
// (BIBLIOTEKA_LOG, or Log.txt beside the program).
using System;
using System.IO;

namespace Biblioteka
{
    public static class Log
    {
        static readonly object sync = new object();

        public static void LogAdd(string text, int level, string category = "")
        {
            string path = Environment.GetEnvironmentVariable("BIBLIOTEKA_LOG") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log.txt");
            lock (sync)
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + category + " " + text + Environment.NewLine);
        }
    }
}
