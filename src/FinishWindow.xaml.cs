/*
 * Last window of the installer: its finish button ends the process, and another button minimizes
 * the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SynoVan
{
    public partial class FinishWindow : Window
    {
        public FinishWindow()
        {
            InitializeComponent();
        }

        private void FinishInstall_Click(object sender, RoutedEventArgs e)
        {
            // Exit ends the whole process at once with code 0, whatever windows or threads remain.
            Environment.Exit(0);
        }
        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
    }
}
