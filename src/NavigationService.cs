using SELDAVO.Screens;

namespace SELDAVO
{
    public class NavigationService
    {
        private readonly MainWindow _main;

        public NavigationService(MainWindow main)
        {
            _main = main;
        }

        public void Navigate(Screen screen)
        {
            _main.ShowScreen(screen);
            screen.InitializeScreen();
        }
    }
}
