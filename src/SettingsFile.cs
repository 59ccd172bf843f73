using System;
using System.IO;

namespace SELDAVO
{
    /// <summary>
    /// key=value lines in %LocalAppData%\Arma 3\SELDAVO2\settings.ini, read on every call so a change
    /// applies on the next scan or launch. The shipped settings.default is copied there when none exists.
    /// </summary>
    public static class SettingsFile
    {
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("LocalAppData") + @"\Arma 3\SELDAVO2\"; }
        }

        public static string FilePath
        {
            get { return Folder + "settings.ini"; }
        }

        public static string[] ReadLines()
        {
            if (!File.Exists(FilePath))
            {
                Directory.CreateDirectory(Folder);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.default"), FilePath);
            }
            return File.ReadAllLines(FilePath);
        }

        public static string GetSetting(string key, string defaultValue)
        {
            foreach (var line in ReadLines())
            {
                var split = line.IndexOf('=');
                if (split > 0 && line.Substring(0, split).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(split + 1).Trim();
                }
            }
            return defaultValue;
        }
    }
}
