/*
 * Runs the downloading screen inside the real main window on its own STA thread and checks what a
 * user would see. ShowUntil builds the same objects as Program.Main, then tests a condition every
 * 100 ms on the UI thread and closes the window once it holds; the test fails after 60 s. Private
 * fields and methods of the screen are reached through reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SELDAVO;
using SELDAVO.Logging;
using SELDAVO.Screens;
using SELDAVO.Service;
using SELDAVO.WebApi;
using Xunit;

namespace SELDAVO2.Tests
{
    public class DownloadingScreenTests
    {
        /// <summary>
        /// Shows the screen in the main window, joined as Program.Main joins them, until done is true.
        /// </summary>
        private static void ShowUntil(Func<DownloadingScreen, bool> done)
        {
            // Windows Forms needs an STA thread with its own message loop, and IsBackground keeps
            // a stuck loop from holding the test process open.
            var thread = new Thread(() =>
            {
                var logger = new SELDAVO2Logger();
                var clients = new Clients();
                var index = new RepositoryIndexService(logger, clients);
                var main = new MainWindow();
                var nav = new NavigationService(main);
                var screen = new DownloadingScreen(clients, nav, main, logger, new GameLauncher(logger, index), index);
                // A Forms timer ticks on the UI thread, so done can read controls directly.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    if (done(screen))
                    {
                        main.Close();
                    }
                };
                // As in Program.Main, navigation waits for Load, and polling starts only
                // afterwards.
                main.Load += delegate
                {
                    nav.Navigate(screen);
                    timer.Start();
                };
                Application.Run(main);
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the screen did not get there");
        }

        private static T Field<T>(DownloadingScreen screen, string name)
        {
            // Reads a private instance field by name; a misspelled name makes GetField return null
            // and the call throw.
            return (T) typeof(DownloadingScreen).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
        }

        [Fact]
        public void TheLaunchMenuListsNoServerAndEachServerWithWhatItStillNeeds()
        {
            using (new StandIns())
            {
                string[] items = null;
                ShowUntil(screen =>
                {
                    items = Field<ContextMenuStrip>(screen, "launchDropdown").Items.Cast<ToolStripItem>().Select(t => t.Text).ToArray();
                    return items.Length == 3;
                });
                Assert.Equal(new[] { "No Server (2MB Update Required)", "Main Operations (2MB Update Required)", "Training Grounds (2MB Update Required)" }, items);
            }
        }

        [Fact]
        public void WithTheServersUnreachableTheScreenStaysOpenAndItsLogTellsWhy()
        {
            using (new StandIns())
            {
                // Routes default web requests through a local proxy so they fail to connect, and
                // the test waits for ConnectFailure in txt_Log.
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 9);
                ShowUntil(screen => Field<RichTextBox>(screen, "txt_Log").Text.Contains("ConnectFailure"));
            }
        }

        [Fact]
        public void AGameThatDoesNotStartIsLoggedAndTheScreenStaysOpen()
        {
            using (new StandIns("arma3exe=" + Path.Combine(Path.GetTempPath(), "no-arma3", "arma3_x64.exe")))
            {
                Task launch = null;
                string log = null;
                ShowUntil(screen =>
                {
                    // UpdateAndStart starts once, after the launch menu has its three items;
                    // because launch then stays set, later ticks only poll.
                    if (launch == null && Field<ContextMenuStrip>(screen, "launchDropdown").Items.Count == 3)
                    {
                        var updateAndStart = typeof(DownloadingScreen).GetMethod("UpdateAndStart", BindingFlags.NonPublic | BindingFlags.Instance);
                        // Task.Run unwraps the Task that the reflected call returns, so launch
                        // completes when UpdateAndStart does.
                        launch = Task.Run(() => (Task) updateAndStart.Invoke(screen, new object[] { "main" }));
                    }
                    log = Field<RichTextBox>(screen, "txt_Log").Text;
                    return launch != null && launch.IsCompleted;
                });
                // RanToCompletion shows that the missing executable was handled without faulting
                // the task.
                Assert.Equal(TaskStatus.RanToCompletion, launch.Status);
                Assert.Contains("Cannot find the specified file", log);
            }
        }
    }
}
