using System.Windows.Forms;

namespace SELDAVO
{
    public class NavigationService
    {
        private readonly MainWindow _main;

        public NavigationService(MainWindow main)
        {
            _main = main;
        }

        public void Navigate(Screens.Screen screen)
        {
            _main.ShowScreen(screen);
            CreateHandles(screen);
            screen.InitializeScreen();
        }

        /// <summary>
        /// Mono creates no handle for a hidden control and runs Invoke on such a control on the
        /// calling thread, so every control of the screen gets its handle here, on the UI thread.
        /// </summary>
        private static void CreateHandles(Control control)
        {
            _ = control.Handle;
            foreach (Control child in control.Controls)
            {
                CreateHandles(child);
            }
        }
    }
}
