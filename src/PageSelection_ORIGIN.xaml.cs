/*
 * Drives a folder-picking page of a patch installer and then the install work for that folder.
 * Next is offered only when the path is non-empty and, after a text change, only when a known map
 * file lies under it. Pressing Next locks the window's buttons and starts two dispatcher timers.
 * One, from one second, replaces the form with a wait message; the other, at three seconds, runs a
 * script and requests the patch and uninstaller files on the UI thread, or shows an error and
 * unlocks the buttons if the map file is missing. After success, a two-second timer opens
 * ProgressWindow and closes this page.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using System.IO;

namespace SynoVan
{
    public partial class PageSelection_Origin : Window
    {
        /// <summary>
        /// The controls only exist after InitializeComponent, so it runs before setupPage and
        /// setNextPageButton read or change them.
        /// </summary>
        public PageSelection_Origin()
        {
            InitializeComponent();
            this.setupPage();
            this.setNextPageButton();
        }

        /// <summary>
        /// These fields are overwritten by each press of Next. The tick handlers reach the running
        /// timers only through them to stop them.
        /// </summary>
        DispatcherTimer playLGFX;
        DispatcherTimer checkForGameFiles;
        /// <summary>
        /// Started by checkForGameFiles_Tick after the install work, and stopped on its own first
        /// tick.
        /// </summary>
        DispatcherTimer swapToInstallPage;

        /// <summary>
        /// Only the text being empty or not decides the state here; whether the game file exists is
        /// checked elsewhere.
        /// </summary>
        void setNextPageButton()
        {
            if (this.install_folder_label.Text == "")
            {
                this.gfx_button_next.IsEnabled = false;
                this.gfx_button_next.Opacity = .5;
                this.gfx_button_prev.Opacity = 1;
            }
            else
            {
                this.gfx_button_next.IsEnabled = true;
                this.gfx_button_next.Opacity = 1;
                this.gfx_button_prev.Opacity = 0.7;
            }
        }

        /// <summary>
        /// Sets the idle look of the page: Back is enabled, and the loading graphic and wait text
        /// are hidden until playLGFX_Tick reveals them.
        /// </summary>
        void setupPage()
        {
            this.gfx_button_prev.IsEnabled = true;
            this.pw_label_alt.Visibility = Visibility.Hidden;
            this.loading_gfx.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Cancel keeps the folder chosen before. Setting Text also raises
        /// Install_folder_label_TextChanged, which runs the stricter game-file test.
        /// </summary>
        private void FolderSelect_Button_Click(object sender, RoutedEventArgs e)
        {
            Forms.FolderBrowserDialog folderSelect = new Forms.FolderBrowserDialog();
            if (folderSelect.ShowDialog() != Forms.DialogResult.OK)
            {
                return;
            }
            this.install_folder_label.Text = folderSelect.SelectedPath;
            // TextChanged has already run inside the Text assignment above, so this block has the
            // last word on the buttons, and it looks only at emptiness.
            if (this.install_folder_label.Text == "")
            {
                this.gfx_button_next.IsEnabled = false;
                this.gfx_button_next.Opacity = .5;
                this.gfx_button_prev.Opacity = 1;
            }
            else
            {
                this.gfx_button_next.IsEnabled = true;
                this.gfx_button_next.Opacity = 1;
                this.gfx_button_prev.Opacity = 0.7;
            }
        }

        /// <summary>
        /// An empty folder only hides the graphic and clears the wait text. Otherwise the 1 s and 3
        /// s timers mean that, pressed at t=0, the wait message appears at about 1 s and the
        /// blocking work begins at 3 s.
        /// </summary>
        private void click_next(object sender, RoutedEventArgs e)
        {
            if (this.install_folder_label.Text == "")
            {
                this.loading_gfx.Visibility = Visibility.Hidden;
                this.pw_label_alt.Content = "";
            }
            else
            {
                this.playLGFX = new DispatcherTimer();
                this.playLGFX.Tick += new EventHandler(playLGFX_Tick);
                this.playLGFX.Interval = new TimeSpan(0, 0, 1);
                this.playLGFX.Start();

                this.checkForGameFiles = new DispatcherTimer();
                this.checkForGameFiles.Tick += new EventHandler(checkForGameFiles_Tick);
                this.checkForGameFiles.Interval = new TimeSpan(0, 0, 3);
                this.checkForGameFiles.Start();

                // Next, Back, minimize and close are all disabled while the timers run.
                // checkForGameFiles_Tick re-enables them when the check does not go through.
                this.gfx_button_next.IsEnabled = false;
                this.minimize_window.IsEnabled = false;
                this.close_window.IsEnabled = false;
                this.gfx_button_prev.IsEnabled = false;
            }
        }

        /// <summary>
        /// Ticks every second until checkForGameFiles_Tick stops it. If the map file exists, it
        /// hides the folder form and both navigation buttons and shows the loading graphic and wait
        /// text. Later ticks repeat the same settings with no extra effect, and a missing file
        /// leaves the form untouched.
        /// </summary>
        private void playLGFX_Tick(object sender, EventArgs e)
        {
            if (this.install_folder_label.Text == "")
            {
                this.gfx_button_next.IsEnabled = false;
                this.gfx_button_next.Opacity = .5;
                this.playLGFX.Stop();
            }
            else
            {
                // For a chosen folder C:\G the tested file is
                // C:\G\Data\Win32\Levels\SP\SP_Suez\SP_Suez.sb. Every handler here builds this
                // same path.
                string mapFilePath = this.install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb";
                if (System.IO.File.Exists(mapFilePath))
                {
                    this.loading_gfx.Visibility = Visibility.Visible;
                    this.pw_label_alt.Visibility = Visibility.Visible;
                    this.pw_label_alt.Content = "Lütfen bekleyin, dosyalar kontrol ediliyor..." + Environment.NewLine +
                        "Eğer program donmuş gibi görünürse, lütfen paniklemeyin ve programı kapatmayın." + Environment.NewLine +
                        "Program, sisteminizin performansına bağlı olarak kısa süre içinde devam edecek.";
                    this.directory_info_label1.Content = " ";
                    this.directory_info_label2.Content = " ";
                    this.directory_info_label3.Content = " ";
                    this.folderselection_button.Visibility = Visibility.Hidden;
                    this.folder_title.Content = " ";
                    this.install_folder_label.Visibility = Visibility.Hidden;
                    this.installfolder_bg_border.Visibility = Visibility.Hidden;
                    this.installation_help_bt.Visibility = Visibility.Hidden; this.gfx_button_next.Visibility = Visibility.Hidden;
                    this.gfx_button_prev.Visibility = Visibility.Hidden;
                    this.next_b_bg.Visibility = Visibility.Hidden;
                    this.prev_b_bg.Visibility = Visibility.Hidden;
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Its first tick comes three seconds after Next. The work below blocks the UI thread until
        /// the script exits and every Extract call returns, which is why the wait message is put up
        /// first.
        /// </summary>
        private void checkForGameFiles_Tick(object sender, EventArgs e)
        {
            // Unlocks the window buttons and Back while keeping Next disabled and dimmed.
            if (this.install_folder_label.Text == "")
            {
                this.gfx_button_next.IsEnabled = false;
                this.minimize_window.IsEnabled = true;
                this.close_window.IsEnabled = true;
                this.gfx_button_prev.IsEnabled = true;
                this.gfx_button_next.Opacity = .5;
            }
            else
            {
                string mapFilePath = this.install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb";
                if (System.IO.File.Exists(mapFilePath))
                {
                    string gameInstallPath = this.install_folder_label.Text;
                    // Target folder for the patch files; for C:\G it is
                    // C:\G\Update\Patch\Data\Win32\Loc.
                    string patchFilePath = this.install_folder_label.Text + "\\Update\\Patch\\Data\\Win32\\Loc";
                    // The script is looked for in the game folder, where it is always run from.
                    string backupCheckPath = gameInstallPath + "\\bf4_backup_ori.bat";
                    // Either way the same script runs hidden, with the game folder as working
                    // directory. When it is absent, it is first requested from
                    // VersionSelector.Extract with cas_pc_sha1. WaitForExit holds back the patch
                    // requests below until the script has ended.
                    if (System.IO.File.Exists(backupCheckPath))
                    {
                        Process process = new Process();
                        process.StartInfo.FileName = this.install_folder_label.Text + "\\bf4_backup_ori.bat";
                        process.StartInfo.WorkingDirectory = this.install_folder_label.Text;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        process.Start();
                        process.WaitForExit();
                        process.Dispose();
                    }
                    else
                    {
                        VersionSelector.Extract("SynoVan", gameInstallPath, "cas_pc_sha1", "bf4_backup_ori.bat");
                        Process process = new Process();
                        process.StartInfo.FileName = this.install_folder_label.Text + "\\bf4_backup_ori.bat";
                        process.StartInfo.WorkingDirectory = this.install_folder_label.Text;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        process.Start();
                        process.WaitForExit();
                        process.Dispose();
                    }

                    // Both patch files use the cas_patch_origin_sha1 argument and are requested on
                    // every run without checking for existing files.
                    VersionSelector.Extract("SynoVan", patchFilePath, "cas_patch_origin_sha1", "en.sb");
                    VersionSelector.Extract("SynoVan", patchFilePath, "cas_patch_origin_sha1", "en.toc");
                    // Like the backup check, this looks in the game folder, where the uninstaller
                    // is unpacked.
                    string uninstallCheckPath = gameInstallPath + "\\Battlefield 4 TR Yama Kaldir.exe";

                    // Requested only if absent; the empty branch keeps an existing uninstaller as
                    // it is.
                    if (System.IO.File.Exists(uninstallCheckPath))
                    {
                    }
                    else
                    {
                        VersionSelector.Extract("SynoVan", gameInstallPath, "cas_pc_sha1", "Battlefield 4 TR Yama Kaldir.exe");
                    }

                    // The switch to ProgressWindow happens two seconds after the work ends. Both
                    // older timers stop here so neither can tick again.
                    swapToInstallPage = new DispatcherTimer();
                    this.swapToInstallPage.Tick += new EventHandler(swapToInstallPage_Tick);
                    this.swapToInstallPage.Interval = new TimeSpan(0, 0, 2);
                    this.swapToInstallPage.Start();
                    this.checkForGameFiles.Stop();
                    this.playLGFX.Stop();
                }
                else
                {
                    // The timers stop before the box opens, as the dispatcher goes on ticking them
                    // while it is shown. The dialog has only an OK button, so both branches do the
                    // same thing. They give back every control that click_next disabled.
                    this.checkForGameFiles.Stop();
                    this.playLGFX.Stop();
                    if (MessageBox.Show("Seçilen klasörde oyun bulunamadı. Lütfen doğru klasörü seçtiğinizden emin olun, eğer hangi klasörü seçeceğinizi bilmiyorsanız, hemen aşağıdaki '?' butonuna tıklayarak, kurulum hakkında bilgi alabilirsiniz.",
                        "Hata",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error) == MessageBoxResult.OK)
                    {
                        this.checkForGameFiles.Stop();
                        this.playLGFX.Stop();
                        this.gfx_button_next.IsEnabled = true;
                        this.gfx_button_prev.IsEnabled = true;
                        this.minimize_window.IsEnabled = true;
                        this.close_window.IsEnabled = true;
                    }
                    else
                    {
                        this.checkForGameFiles.Stop();
                        this.playLGFX.Stop();
                        this.gfx_button_next.IsEnabled = true;
                        this.gfx_button_prev.IsEnabled = true;
                        this.minimize_window.IsEnabled = true;
                        this.close_window.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shows ProgressWindow before closing this page. The timer is stopped so it cannot fire
        /// once more.
        /// </summary>
        private void swapToInstallPage_Tick(object sender, EventArgs e)
        {
            var w = new ProgressWindow();
            w.Show();
            this.swapToInstallPage.Stop();
            this.Close();
        }

        /// <summary>
        /// With no folder, or a folder without the map file, it returns at once. A folder that
        /// holds the game needs a Yes to go back, and No leaves the user here.
        /// </summary>
        private void click_prev(object sender, RoutedEventArgs e)
        {
            if (this.install_folder_label.Text == "")
            {
                var w = new ReadmeWindow_Origin();
                w.Show();
                this.Close();
            }
            else
            {
                string mapFilePath = this.install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb";
                if (System.IO.File.Exists(mapFilePath))
                {

                    if (MessageBox.Show("Yamanın kurulacağı dizini seçtiniz, geri dönmek istediğinizden emin misiniz?", "Uyarı", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    {
                    }
                    else
                    {
                        var w = new ReadmeWindow_Origin();
                        w.Show();
                        this.Close();
                    }
                }
                else
                {
                    var w = new ReadmeWindow_Origin();
                    w.Show();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Modal, so this page ignores input until the Origin selection helper is closed.
        /// </summary>
        private void install_help_click(object sender, RoutedEventArgs e)
        {
            var w = new SelectionHelper_Origin();
            w.ShowDialog();
        }

        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Only shows QBox modally; closing this window is not done here.
        /// </summary>
        private void close_window_b(object sender, RoutedEventArgs e)
        {
            var w = new QBox();
            w.ShowDialog();
        }

        /// <summary>
        /// Fires on each change of the label's text, the folder dialog's assignment included. It
        /// requires the map file as well as a non-empty path. For example, C:\G enables Next only
        /// when C:\G\Data\Win32\Levels\SP\SP_Suez\SP_Suez.sb exists.
        /// </summary>
        private void Install_folder_label_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if ((this.install_folder_label.Text == "") || (System.IO.File.Exists(this.install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb") == false))
            {
                this.gfx_button_next.IsEnabled = false;
                this.gfx_button_next.Opacity = .5;
                this.gfx_button_prev.Opacity = 1;
            }
            else
            {
                this.gfx_button_next.IsEnabled = true;
                this.gfx_button_next.Opacity = 1;
                this.gfx_button_prev.Opacity = 0.7;
            }
        }
    }
}
