/*
 * Wires up the launcher's services and lets the self-updater run first. The main window with the
 * downloading screen appears only when the updater returns false. The logger, clients and index
 * service are created once and passed to every consumer, so all of them share one log file and one
 * repository client.
 */
using System;
using System.Windows.Forms;
using SELDAVO.Logging;
using SELDAVO.Screens;
using SELDAVO.Service;
using SELDAVO.WebApi;

namespace SELDAVO
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var logger = new SELDAVO2Logger();
            var clients = new Clients();
            var index = new RepositoryIndexService(logger, clients);
            var launcher = new GameLauncher(logger, index);
            var updater = new SelfUpdater(logger);

            // A true result ends Main before any window is created.
            if (updater.UpdateSELDAVO())
            {
                return;
            }

            var main = new MainWindow();
            var nav = new NavigationService(main);
            var screen = new DownloadingScreen(clients, nav, main, logger, launcher, index);
            // The screen's log handler invokes on its controls, so it is shown once the window has a handle.
            main.Load += delegate { nav.Navigate(screen); };
            Application.Run(main);
        }
    }
}
