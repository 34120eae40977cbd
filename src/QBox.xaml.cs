using System;
using System.Windows;

namespace SynoVan
{
    public partial class QBox : Window
    {
        /// <summary>
        /// Modal question behind every close button. Yes ends the program, No closes only this
        /// dialog.
        /// </summary>
        public QBox()
        {
            InitializeComponent();
        }
        private void click_yes(object sender, RoutedEventArgs e)
        {
            // As on the finish screen, Environment.Exit ends the whole process.
            Environment.Exit(0);
        }
        private void click_no(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
    }
}
