using System.Windows;

namespace SynoVan
{
    public partial class TitleScreen : Window
    {
        /// <summary>
        /// First window, from StartupUri in App.xaml. Each button opens the readme of one edition,
        /// which leads on to that edition's folder selection page.
        /// </summary>
        public TitleScreen()
        {
            InitializeComponent();
        }
        private void click_origin(object sender, RoutedEventArgs e)
        {
            ReadmeWindow_Origin readmeWindow = new ReadmeWindow_Origin();
            readmeWindow.Show();
            this.Close();
        }
        private void click_11(object sender, RoutedEventArgs e)
        {
            ReadmeWindow_11 readmeWindow = new ReadmeWindow_11();
            readmeWindow.Show();
            this.Close();
        }
        private void click_12(object sender, RoutedEventArgs e)
        {
            ReadmeWindow_12 readmeWindow = new ReadmeWindow_12();
            readmeWindow.Show();
            this.Close();
        }
        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        private void close_window_b(object sender, RoutedEventArgs e)
        {
            QBox shutdown_com = new QBox();
            shutdown_com.ShowDialog();
        }
    }
}
