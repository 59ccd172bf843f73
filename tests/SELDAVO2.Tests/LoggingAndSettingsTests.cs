/*
 * Tests the logger and the settings file against a fresh LocalAppData folder. The logger writes
 * every entry to SELDAVO2.log but raises LogEntryAdded only for warnings and errors. Settings fall
 * back to the default values until a settings file exists, and edits to that file are read again
 * on the next lookup. A paint test draws the glyph button before any glyph has been set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SELDAVO;
using SELDAVO.Controls;
using SELDAVO.Logging;
using Xunit;

namespace SELDAVO2.Tests
{
    public class LoggingAndSettingsTests
    {
        [Fact]
        public void LoggerWritesEveryEntryAndRaisesOnlyWarningsAndErrors()
        {
            // A new, uniquely named LocalAppData for each test keeps the log and the settings of
            // other tests out of this one.
            Environment.SetEnvironmentVariable("LocalAppData", Path.Combine(Path.GetTempPath(), "seldavo2-test-" + Guid.NewGuid().ToString("n")));
            var logger = new SELDAVO2Logger();
            var raised = new List<string>();
            logger.LogEntryAdded += e => raised.Add(e.Text);

            logger.Log(LogLevel.Informational, "checking mods");
            logger.Log(LogLevel.Warning, "no server found");
            logger.Log(LogLevel.Error, new Exception("connection refused"));

            // The informational entry does not raise the event, so only two texts are recorded, in
            // the order they were logged.
            Assert.Equal(2, raised.Count);
            Assert.Equal("no server found", raised[0]);
            Assert.Contains("connection refused", raised[1]);
            // The log file still holds all three entries, each tagged with its level in brackets,
            // and the exception is written out in its "Type: message" form.
            var written = File.ReadAllText(SettingsFile.Folder + "SELDAVO2.log");
            Assert.Contains("[Informational] checking mods", written);
            Assert.Contains("[Error] System.Exception: connection refused", written);
        }

        [Fact]
        public void SettingsStartFromTheDefaultFileAndAChangeAppliesOnTheNextRead()
        {
            Environment.SetEnvironmentVariable("LocalAppData", Path.Combine(Path.GetTempPath(), "seldavo2-test-" + Guid.NewGuid().ToString("n")));

            // No settings file has been written yet, so nosplash comes out as "True" even though
            // the fallback is "False", while an unknown key gets the fallback.
            Assert.Equal("True", SettingsFile.GetSetting("nosplash", "False"));
            Assert.Equal("none", SettingsFile.GetSetting("unknownkey", "none"));

            // The spaces around '=' still parse, and the new value shows up on the very next
            // GetSetting call.
            File.WriteAllLines(SettingsFile.FilePath, new[] { "nosplash = False" });
            Assert.Equal("False", SettingsFile.GetSetting("nosplash", "True"));
        }

        [Fact]
        public void TheSettingsButtonPaintsBeforeItsGlyphIsSet()
        {
            using (var button = new GlyphIconButton { Size = new Size(36, 36) })
            using (var bitmap = new Bitmap(36, 36))
            {
                // Passes if drawing does not throw while the glyph is still unset.
                button.DrawToBitmap(bitmap, new Rectangle(0, 0, 36, 36));
            }
        }
    }
}
