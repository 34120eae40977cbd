using System.Windows;

namespace SynoVan
{
    public partial class SelectionHelper_Origin : Window
    {
        /// <summary>
        /// Help dialog opened modally from the Origin folder selection page. It only shows static
        /// content and closes itself.
        /// </summary>
        public SelectionHelper_Origin()
        {
            InitializeComponent();
        }
        private void close_form_button(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
