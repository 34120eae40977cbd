/*
 * Declares the WPF application class, whose constructor adds no setup of its own.
 */
using System.Windows;

namespace SynoVan
{
    public partial class App : Application
    {
        public App()
        {
        }
    }

}
