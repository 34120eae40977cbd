/*
 * Readme step of the Origin edition: Next swaps this window for PageSelection_Origin, Back for a
 * new TitleScreen, and closing goes through QBox.
 */
using System.Windows;

namespace SynoVan
{
    public partial class ReadmeWindow_Origin : Window
    {
        /// <summary>
        /// Readme of the Origin edition. Next opens its folder selection page, Back the title screen.
        /// </summary>
        public ReadmeWindow_Origin()
        {
            InitializeComponent();
        }
        private void click_next(object sender, RoutedEventArgs e)
        {
            PageSelection_Origin selectionPage = new PageSelection_Origin();
            // The next page is shown before this one closes, so a window stays on screen
            // throughout.
            selectionPage.Show();
            this.Close();
        }
        private void click_prev(object sender, RoutedEventArgs e)
        {
            TitleScreen titleScreen = new TitleScreen();
            titleScreen.Show();
            this.Close();
        }
        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        private void close_window_b(object sender, RoutedEventArgs e)
        {
            QBox shutdown_com = new QBox();
            // ShowDialog blocks until QBox answers: Yes exits the process, No returns here and
            // leaves this readme open.
            shutdown_com.ShowDialog();
        }
    }
}
