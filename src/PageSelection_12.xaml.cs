/*
 * Runs the folder-selection step of a patch installer window. The user picks a game folder, and
 * Next is offered only when the path is non-empty and, on text change, only when a known map file
 * lies under it. Pressing Next disables the window's buttons and starts two dispatcher timers.
 * One, from one second, swaps the form for a wait message; the other, at three seconds, does the
 * install work on the UI thread, or reports an error and gives the buttons back if the map file is
 * missing. After the work, a third timer opens ProgressWindow two seconds later and closes this
 * window.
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
    public partial class PageSelection_12 : Window
    {
        /// <summary>
        /// InitializeComponent must come first so the named controls exist; setNextPageButton then
        /// sets Next from whatever text the label holds at start.
        /// </summary>
        public PageSelection_12()
        {
            InitializeComponent();
            this.setupPage();
            this.setNextPageButton();
        }

        /// <summary>
        /// click_next creates new timers on every press and stores them here, so these fields hold
        /// only the latest ones. The tick handlers stop them through these fields.
        /// </summary>
        DispatcherTimer playLGFX;
        DispatcherTimer checkForGameFiles;
        /// <summary>
        /// Only checkForGameFiles_Tick starts this timer, once the install work is done, and its
        /// own tick stops it.
        /// </summary>
        DispatcherTimer swapToInstallPage;

        /// <summary>
        /// Only the text being empty or not decides the state here.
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
        /// Puts the page in its idle state: Back is usable, and the wait text and loading graphic
        /// stay hidden until playLGFX_Tick shows them.
        /// </summary>
        void setupPage()
        {
            this.gfx_button_prev.IsEnabled = true;
            this.pw_label_alt.Visibility = Visibility.Hidden;
            this.loading_gfx.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Cancel keeps the folder chosen before. Setting Text raises
        /// Install_folder_label_TextChanged, which tests for the game file.
        /// </summary>
        private void FolderSelect_Button_Click(object sender, RoutedEventArgs e)
        {
            Forms.FolderBrowserDialog folderSelect = new Forms.FolderBrowserDialog();
            if (folderSelect.ShowDialog() != Forms.DialogResult.OK)
            {
                return;
            }
            this.install_folder_label.Text = folderSelect.SelectedPath;
            // The TextChanged handler has already run during the assignment above, so this block
            // sets the final button state from emptiness alone.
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
        /// With no folder set, it only hides the graphic and clears the wait text. Otherwise, with
        /// Next pressed at t=0, playLGFX ticks from 1 s on and checkForGameFiles first ticks at 3
        /// s, so the wait message is on screen before the blocking work starts.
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

                // Every button that could leave or restart the page is disabled while the timers
                // run. checkForGameFiles_Tick gives them back if the folder check does not go
                // through.
                this.gfx_button_next.IsEnabled = false;
                this.minimize_window.IsEnabled = false;
                this.close_window.IsEnabled = false;
                this.gfx_button_prev.IsEnabled = false;
            }
        }

        /// <summary>
        /// Runs every second until checkForGameFiles_Tick stops it. When the map file exists, it
        /// hides the folder form and the Next and Back buttons and shows the loading graphic and
        /// wait text. Repeating this on each tick has no further effect. When the file is missing,
        /// the empty else leaves the form as it is.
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
                // For a folder C:\G this gives C:\G\Data\Win32\Levels\SP\SP_Suez\SP_Suez.sb, the
                // same marker file every handler here tests.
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
        /// First ticks three seconds after Next. Everything below runs on the UI thread, so the
        /// window stops responding until the script ends and the Extract calls return; the wait
        /// text shown by playLGFX_Tick comes first for that reason.
        /// </summary>
        private void checkForGameFiles_Tick(object sender, EventArgs e)
        {
            // Gives back the window buttons and Back, but keeps Next disabled and dimmed.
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
                    // Patch files go under the game's Update\Patch\Data\Win32\Loc folder, for
                    // example C:\G\Update\Patch\Data\Win32\Loc when C:\G is chosen.
                    string patchFilePath = this.install_folder_label.Text + "\\Update\\Patch\\Data\\Win32\\Loc";
                    // The script is looked for in the game folder, where it is always started from.
                    string backupCheckPath = gameInstallPath + "\\bf4_backup_ori.bat";
                    // Both branches run the same script with the game folder as working directory.
                    // The else branch first calls VersionSelector.Extract for it with cas_pc_sha1.
                    // WaitForExit makes the script finish before the patch files below are
                    // requested.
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

                    // Both patch files are requested on every run with the cas_patch_12_sha1
                    // argument and no existence check, unlike the script and the uninstaller.
                    VersionSelector.Extract("SynoVan", patchFilePath, "cas_patch_12_sha1", "en.sb");
                    VersionSelector.Extract("SynoVan", patchFilePath, "cas_patch_12_sha1", "en.toc");
                    // This also looks in the game folder, where the uninstaller is unpacked.
                    string uninstallCheckPath = gameInstallPath + "\\Battlefield 4 TR Yama Kaldir.exe";

                    // The uninstaller is requested only when it is absent; the empty branch leaves
                    // an existing one as it is.
                    if (System.IO.File.Exists(uninstallCheckPath))
                    {
                    }
                    else
                    {
                        VersionSelector.Extract("SynoVan", gameInstallPath, "cas_pc_sha1", "Battlefield 4 TR Yama Kaldir.exe");
                    }

                    // The page change waits two more seconds after the work. Both older timers are
                    // stopped here so neither ticks again.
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
                    // while it is shown. The dialog has only an OK button, so both branches are the
                    // same. They restore what click_next disabled.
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
        /// ProgressWindow is shown before this window closes. Stopping the timer keeps it from
        /// firing a second time.
        /// </summary>
        private void swapToInstallPage_Tick(object sender, EventArgs e)
        {
            var w = new ProgressWindow();
            w.Show();
            this.swapToInstallPage.Stop();
            this.Close();
        }

        /// <summary>
        /// Goes straight back when no folder is set or the folder lacks the map file. Only a folder
        /// holding the game asks for confirmation, and No keeps the user on this page.
        /// </summary>
        private void click_prev(object sender, RoutedEventArgs e)
        {
            if (this.install_folder_label.Text == "")
            {
                var w = new ReadmeWindow_12();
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
                        var w = new ReadmeWindow_12();
                        w.Show();
                        this.Close();
                    }
                }
                else
                {
                    var w = new ReadmeWindow_12();
                    w.Show();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Shown modally, so this window takes no input until the helper closes.
        /// </summary>
        private void install_help_click(object sender, RoutedEventArgs e)
        {
            var w = new SelectionHelper();
            w.ShowDialog();
        }

        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Opens QBox modally and does nothing more; this handler never closes the window itself.
        /// </summary>
        private void close_window_b(object sender, RoutedEventArgs e)
        {
            var w = new QBox();
            w.ShowDialog();
        }

        /// <summary>
        /// Raised on every change of the label's text, including the assignment in
        /// FolderSelect_Button_Click. Unlike setNextPageButton, it also needs the map file. For
        /// example, C:\G enables Next only if C:\G\Data\Win32\Levels\SP\SP_Suez\SP_Suez.sb exists.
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
