/*
 * Checks whether the installed program files match a manifest downloaded from the update server
 * and, if the user agrees, downloads and starts a new installer. The manifest is a 32-bit file
 * count followed by that many pairs of length-prefixed strings: a path relative to the
 * executable's folder and an expected hash. A file is flagged when the result of MD5.GetMD5 for it
 * differs from the listed hash. Any flagged file makes the method show UpdateScreen, and only a
 * Yes answer leads to the download. The method returns true only when the installer was started.
 */
using System.IO;
using System.Net;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SELDAVO.Interfaces;
using SELDAVO.Logging;

namespace SELDAVO.Service
{
    public class SelfUpdater : ISelfUpdater
    {
        private ISELDAVO2Logger _logger;
        public SelfUpdater(ISELDAVO2Logger logger)
        {
            _logger = logger;
        }

        public bool UpdateSELDAVO()
        {
            byte[] data;
            var client = new WebClient();
            try
            {
                data = client.DownloadData("http://updates.example/repository/.SELDAVO2/patchinfo.sellatra");
            }
            catch (Exception exc)
            {
                _logger.Log(LogLevel.Error, new Exception("Could not connect to the SELLATRA web site / repository.", exc));
                // Connection failures are logged as errors and report that no update was started.
                return false;
            }

            if (data == null)
            {
                return false;
            }

            try
            {
                // ReadString expects the length-prefixed strings that BinaryReader uses, so the
                // manifest must be written in that layout.
                BinaryReader reader = new BinaryReader(new MemoryStream(data));
                var fileCount = reader.ReadInt32();
                List<string> modifications = new List<string>();
                var path = Path.GetDirectoryName(Application.ExecutablePath);
                for (int i = 0; i < fileCount; i++)
                {
                    var file = reader.ReadString();
                    var hash = reader.ReadString();
                    // The manifest name is joined to the executable's folder, and one doubled
                    // backslash is collapsed if the name began with one.
                    if (MD5.GetMD5((path + @"\" + file).Replace(@"\\", @"\")) != hash)
                    {
                        modifications.Add(file);
                    }
                }

                bool decision = false;

                if (modifications.Count > 0)
                {
                    foreach (var modification in modifications)
                    {
                        _logger.Log(LogLevel.Informational, "SELDAVO2 Update Required: " + modification + " does not match");
                    }
                    UpdateScreen updateScreen = new UpdateScreen();
                    // Closing the dialog any other way than Yes counts as declining.
                    decision = updateScreen.ShowDialog() == DialogResult.Yes;
                }

                if (decision)
                {
                    var tempPath = Path.GetTempPath();
                    Directory.CreateDirectory(tempPath + "\\SELDAVO2");
                    // GetTempPath ends with a backslash, so the join doubles it, and Replace
                    // reduces it to one.
                    var tempFile = (tempPath + @"\SELDAVO2\SELDAVO2Installer.msi").Replace(@"\\", @"\");

                    if (File.Exists(tempFile))
                    {
                        _logger.Log(LogLevel.Informational, "Deleting " + tempFile);
                        // Any earlier installer is removed before DownloadFile writes a new copy.
                        File.Delete(tempFile);
                    }

                    _logger.Log(LogLevel.Informational, "Downloading http://updates.example/repository/.SELDAVO2/SELDAVO2Installer.msi to " + tempFile);
                    client.DownloadFile("http://updates.example/repository/.SELDAVO2/SELDAVO2Installer.msi", tempFile);

                    _logger.Log(LogLevel.Informational, "Starting " + tempFile);
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = tempFile,
                        WorkingDirectory = path
                    });

                    // The installer runs on its own; returning true tells the caller one was
                    // launched.
                    return true;
                }
            }
            catch (Exception exc)
            {
                // Parsing, dialog, download and start failures all end here, are logged, and lead
                // to false.
                _logger.Log(LogLevel.Error, new Exception("Failed to update SELDAVO2: ", exc));
            }

            return false;
        }
    }
}
