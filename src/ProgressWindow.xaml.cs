/*
 * Plays a timed install progress sequence and then opens FinishWindow. A worker thread steps the
 * bar from 0 to 99 every 134 ms (about 13.4 s), while dispatcher timers change the label at 1 s,
 * show %100 at 14 s and open FinishWindow 3 s later. The bar is driven by sleeps, not by any work
 * in this class.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SynoVan
{
    public partial class ProgressWindow : Window
    {
        private System.Windows.Threading.DispatcherTimer labelDispatcher;
        private System.Windows.Threading.DispatcherTimer dispatcherTimerIN;
        private System.Windows.Threading.DispatcherTimer label3L;
        public ProgressWindow()
        {
            InitializeComponent();
            installTRFiles();
            changeInstallingLabel();
            setBG();
        }
        private void setBG()
        {
            // The close button stays disabled for the whole sequence; the window can still be
            // minimized.
            close_window.IsEnabled = false; close_window.Opacity = 0.4;
        }
        private void changeInstallingLabel()
        {
            progress_label.Content = "DOSYALAR YEDEKLENİYOR...";
            labelDispatcher = new System.Windows.Threading.DispatcherTimer();
            labelDispatcher.Tick += new EventHandler(labelDispatcher_Tick);
            labelDispatcher.Interval = new TimeSpan(0, 0, 1);
            labelDispatcher.Start();
        }
        private void labelDispatcher_Tick(object sender, EventArgs e)
        {
            progress_label.Content = "TÜRKÇE YAMA YÜKLENİYOR...";
            this.labelDispatcher.Stop();
        }
        private void installTRFiles()
        {
            // The loop runs off the UI thread so its sleeps leave the window responsive; the 14 s
            // timer fires after its 100 steps of 134 ms (13.4 s) should have ended.
            System.Threading.Thread workerThread = new System.Threading.Thread(WorkMethod);
            workerThread.Start();
            dispatcherTimerIN = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimerIN.Tick += new EventHandler(dispatcherTimerIN_Tick);
            dispatcherTimerIN.Interval = new TimeSpan(0, 0, 14);
            dispatcherTimerIN.Start();
        }
        private void WorkMethod()
        {
            for (int i = 0; i < 100; i++)
            {
                System.Threading.Thread.Sleep(134);
                // Invoke waits for the UI thread, so each update reads i before the loop moves on;
                // the last value shown is 99.
                Dispatcher.Invoke(() =>
                {
                    aw_progress_bar.Value = i;
                    progress_percentage.Content = "%" + i;
                });
            }
        }
        private void dispatcherTimerIN_Tick(object sender, EventArgs e)
        {
            progress_label.Content = "SON DOKUNUŞLAR YAPILIYOR...";
            // %100 is written here because the loop stops at 99.
            progress_percentage.Content = "%100";
            this.dispatcherTimerIN.Stop();
            label3L = new System.Windows.Threading.DispatcherTimer();
            label3L.Tick += new EventHandler(label3L_Tick);
            label3L.Interval = new TimeSpan(0, 0, 3);
            label3L.Start();
        }
        private void label3L_Tick(object sender, EventArgs e)
        {
            // Stopped first because the timer outlives the window and would otherwise open another
            // FinishWindow every 3 s.
            this.label3L.Stop();
            FinishWindow finish_menu = new FinishWindow();
            finish_menu.Show();
            this.Close();
        }
        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
    }
}
