/*
 * Help window opened modally from the folder page; its button only closes it, which hands control
 * back to that page.
 */
using System.Windows;
using System.Windows.Controls;

namespace SynoVan
{
    public partial class SelectionHelper : Window
    {
        public SelectionHelper()
        {
            InitializeComponent();
        }
        private void close_form_button(object sender, RoutedEventArgs e)
        {
           this.Close();
        }
    }
}
