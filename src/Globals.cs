using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace VelvaRix
{
    public static class Globals
    {
        public static string logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuateTor", "QuateTor.log");

        // The files that the other parts use: the folder of the log file.
        public static void additionalFiles()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(logFile));
        }

        public static void loadHelpPage()
        {
            string url = ConfigurationManager.AppSettings["helpUrl"];
            // Mono's Process.Start does not hand a URL to the browser here, so xdg-open is called for it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", url);
            else
                Process.Start(url);
        }
    }
}
