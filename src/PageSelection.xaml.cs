/*
 * Lets the user pick the game folder and, after Next, prepares it for the patch through a chain of
 * dispatcher timers. A folder counts as the game only when it holds SP_Suez.sb under
 * Data\Win32\Levels\SP\SP_Suez, and each handler rebuilds that path from
 * install_folder_label.Text, the state they all share. Next starts playLGFX (1 s), which turns the
 * page into a wait view, and checkForGameFiles (3 s), which runs the backup batch file, calls
 * VersionSelector.Extract for the patch files and starts swapToInstallPage (2 s) to open
 * ProgressWindow. If the file is missing, the timers stop and a message box lets the user pick
 * again. Prev returns to ReadmeWindow_11, asking first only when a game folder is chosen.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using System.IO;

namespace SynoVan
{
    public partial class PageSelection : Window
    {
        /// <summary>
        /// Ticks every second from Next until checkForGameFiles_Tick or an empty path stops it;
        /// each tick reapplies the wait view while the marker file exists.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer playLGFX;
        /// <summary>
        /// Fires 3 s after Next; every branch of its tick stops it, so the check and the file work
        /// run once per Next.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer checkForGameFiles;
        /// <summary>
        /// Started only after the files are handled; its single tick opens ProgressWindow.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer swapToInstallPage;
        public PageSelection()
        {
            // setupPage hides the wait controls before setNextPageButton sets Next from the
            // initial text of the path box.
            InitializeComponent();
            setupPage();
            setNextPageButton();
        }

        /// <summary>
        /// An empty path disables Next.
        /// </summary>
        private void setNextPageButton()
        {
            // Only emptiness is tested here, not the marker file; Prev is dimmed to 0.7 whenever
            // Next is active and shown at full opacity otherwise.
            if (install_folder_label.Text == "")
            {
                gfx_button_next.IsEnabled = false;
                gfx_button_next.Opacity = 0.5;
                gfx_button_prev.Opacity = 1;
            }
            else
            {
                gfx_button_next.IsEnabled = true;
                gfx_button_next.Opacity = 1;
                gfx_button_prev.Opacity = 0.7;
            }
        }
        private void setupPage()
        {
            // The loading graphic and wait text stay hidden until playLGFX_Tick finds the marker
            // file.
            gfx_button_prev.IsEnabled = true;
            pw_label_alt.Visibility = Visibility.Hidden;
            loading_gfx.Visibility = Visibility.Hidden;
        }
        private void FolderSelect_Button_Click(object sender, RoutedEventArgs e)
        {

            var FolderSelect_Dialog = new System.Windows.Forms.FolderBrowserDialog();
            // If the dialog is cancelled, the folder chosen before stays.
            if (FolderSelect_Dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // The chosen path becomes the shared state that every later check reads from this box.
            this.install_folder_label.Text = FolderSelect_Dialog.SelectedPath;
            // This block enables Next for any non-empty path, without the marker file test that
            // Install_folder_label_TextChanged makes; a folder without the game is caught after
            // Next by checkForGameFiles_Tick.
            if (install_folder_label.Text == "")
            {
                gfx_button_next.IsEnabled = false;
                gfx_button_next.Opacity = 0.5;
                gfx_button_prev.Opacity = 1;
            }
            else
            {
                gfx_button_next.IsEnabled = true;
                gfx_button_next.Opacity = 1;
                gfx_button_prev.Opacity = 0.7;
            }
        }
        /// <summary>
        /// Only emptiness is checked here; the game test and the file work are left to the timers,
        /// so the click itself returns at once.
        /// </summary>
        private void click_next(object sender, RoutedEventArgs e)
        {
            if (install_folder_label.Text == "")
            {
                this.loading_gfx.Visibility = Visibility.Hidden;
                // With no path there is nothing to check, so only the wait text is cleared and no
                // timer starts.
                this.pw_label_alt.Content = ("");
                return;
            }
            else
            {
                // The 1 s timer shows the wait view first, so it is on screen before the 3 s timer
                // starts work that blocks the window.
                playLGFX = new System.Windows.Threading.DispatcherTimer();
                playLGFX.Tick += new EventHandler(playLGFX_Tick);
                playLGFX.Interval = new TimeSpan(0, 0, 1);
                playLGFX.Start();
                checkForGameFiles = new System.Windows.Threading.DispatcherTimer();
                checkForGameFiles.Tick += new EventHandler(checkForGameFiles_Tick);
                checkForGameFiles.Interval = new TimeSpan(0, 0, 3);
                checkForGameFiles.Start();
                // All navigation and window buttons stay locked until the check moves on or
                // reports a missing game; only the not-found branch enables them again.
                gfx_button_next.IsEnabled = false;
                minimize_window.IsEnabled = false;
                close_window.IsEnabled = false;
                gfx_button_prev.IsEnabled = false;
            }


        }

        /// <summary>
        /// It changes the page only when the marker file exists and otherwise leaves it as is, so
        /// checkForGameFiles_Tick is the one that reports a missing game.
        /// </summary>
        private void playLGFX_Tick(object sender, EventArgs e)
        {
            if (install_folder_label.Text == "") {
                // An empty path stops only this timer; checkForGameFiles stops itself on its own
                // tick.
                gfx_button_next.IsEnabled = false;
                gfx_button_next.Opacity = 0.5;
                this.playLGFX.Stop();
            }
            else
            {
                // Example: C:\Games\BF4 gives
                // C:\Games\BF4\Data\Win32\Levels\SP\SP_Suez\SP_Suez.sb.
                string checkbf4file = install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb";
                if (System.IO.File.Exists(@checkbf4file))
                {
                    // The selection controls are hidden and their labels blanked, leaving only the
                    // loading graphic and the wait text; the page keeps that look until
                    // swapToInstallPage_Tick closes the window.
                    this.loading_gfx.Visibility = Visibility.Visible;
                    this.pw_label_alt.Visibility = Visibility.Visible;
                    this.pw_label_alt.Content = ("Lütfen bekleyin, dosyalar kontrol ediliyor..." + System.Environment.NewLine + "Eğer program donmuş gibi görünürse, lütfen paniklemeyin ve programı kapatmayın."+System.Environment.NewLine+"Program, sisteminizin performansına bağlı olarak kısa süre içinde devam edecek.");
                    directory_info_label1.Content = " ";
                    directory_info_label2.Content = " ";
                    directory_info_label3.Content = " ";
                    folderselection_button.Visibility = Visibility.Hidden;
                    folder_title.Content = " ";
                    install_folder_label.Visibility = Visibility.Hidden;
                    installfolder_bg_border.Visibility = Visibility.Hidden;
                    installation_help_bt.Visibility = Visibility.Hidden;
                    gfx_button_next.Visibility = Visibility.Hidden;
                    gfx_button_prev.Visibility = Visibility.Hidden;
                    next_b_bg.Visibility = Visibility.Hidden;
                    prev_b_bg.Visibility = Visibility.Hidden;
                }
                else { }
            }
        }

        /// <summary>
        /// Does all the work in one tick on the UI thread: the marker file test, the backup batch
        /// run, the Extract calls and the start of the hand-off timer. The window cannot redraw or
        /// take input until the tick returns.
        /// </summary>
        private void checkForGameFiles_Tick(object sender, EventArgs e)
        {
            // An empty path stops this timer and re-enables the window buttons, so a later Next
            // starts a single new pair of timers.
            if (install_folder_label.Text == "")
            {
                checkForGameFiles.Stop();
                gfx_button_next.IsEnabled = false;
                minimize_window.IsEnabled = true;
                close_window.IsEnabled = true;
                gfx_button_prev.IsEnabled = true;
                gfx_button_next.Opacity = 0.5;
            }
            else
            {
                // The path is rebuilt from the current text, so the folder tested is the one in
                // the box when this tick fires.
                string checkbf4file = install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb";
                if (System.IO.File.Exists(@checkbf4file))
                {
                    var install_dir = install_folder_label.Text; //get folder dir

                    // PATCH 0
                    string bf4_backup_installFolder = install_folder_label.Text + "\\Update\\Patch\\Data\\Win32\\Loc";

                    #region PATCH 0 FILE BACKUP

                    string backup_bat_file = install_dir + "\\bf4_backup_ori.bat";

                    // The file is looked for in the game folder, where the process below runs it.
                    if (System.IO.File.Exists(@backup_bat_file)) //Check bf4 backup file in folder, if exist start .bat
                    {
                        // The batch file runs hidden with the game folder as its working
                        // directory, so relative paths inside it resolve there; WaitForExit holds
                        // this tick until it ends, so the backup comes before the Extract calls
                        // below.
                        Process process = new System.Diagnostics.Process();
                        process.StartInfo.FileName = install_folder_label.Text + "\\bf4_backup_ori.bat";
                        process.StartInfo.WorkingDirectory = install_folder_label.Text;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        process.Start();
                        process.WaitForExit();
                        process.Dispose();
                    }
                    else  //if not exist create and start .bat
                    {
                        // VersionSelector.Extract is called first with the game folder and the
                        // batch file's name; the start sequence after it matches the branch above.
                        VersionSelector.Extract("SynoVan", install_dir, "cas_pc_sha1", "bf4_backup_ori.bat");
                        Process process = new System.Diagnostics.Process();
                        process.StartInfo.FileName = install_folder_label.Text + "\\bf4_backup_ori.bat";
                        process.StartInfo.WorkingDirectory = install_folder_label.Text;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        process.Start();
                        process.WaitForExit();
                        process.Dispose();
                    }
                    #endregion

                    //PATCH 1
                    VersionSelector.Extract("SynoVan", bf4_backup_installFolder, "cas_patch_11_sha1", "en.sb");
                    // Like en.sb above, en.toc goes to Update\Patch\Data\Win32\Loc under the game
                    // folder, for example C:\Games\BF4\Update\Patch\Data\Win32\Loc, and only after
                    // the backup batch file has exited.
                    VersionSelector.Extract("SynoVan", bf4_backup_installFolder, "cas_patch_11_sha1", "en.toc");

                    //UNINSTALLER
                    string checkUnInstaller = install_dir + "\\Battlefield 4 TR Yama Kaldir.exe";
                    // An existing uninstaller in the game folder is left as is.
                    if (System.IO.File.Exists(@checkUnInstaller))
                    {
                    }
                    else
                    {
                        // The uninstaller is passed to Extract but, unlike the batch file, it is
                        // not started here.
                        VersionSelector.Extract("SynoVan", install_dir, "cas_pc_sha1", "Battlefield 4 TR Yama Kaldir.exe");
                    }

                    // ProgressWindow opens 2 s after the work ends, not at once; the check timers
                    // are stopped after this one starts, which makes no difference, as no tick
                    // runs until this handler returns.
                    swapToInstallPage = new System.Windows.Threading.DispatcherTimer();
                    swapToInstallPage.Tick += new EventHandler(swapToInstallPage_Tick);
                    swapToInstallPage.Interval = new TimeSpan(0, 0, 2);
                    swapToInstallPage.Start();

                    checkForGameFiles.Stop();
                    playLGFX.Stop();
                }
                else
                {
                    // The timers stop before the box opens, as the dispatcher goes on ticking them
                    // while it is shown.
                    checkForGameFiles.Stop();
                    playLGFX.Stop();
                    // The Hand icon marks this box as an error; it is the only path on which the
                    // user gets back the controls to choose another folder.
                    var FoundSp = System.Windows.MessageBox.Show("Seçilen klasörde oyun bulunamadı. Lütfen doğru klasörü seçtiğinizden emin olun, eğer hangi klasörü seçeceğinizi bilmiyorsanız, hemen aşağıdaki '?' butonuna tıklayarak, kurulum hakkında bilgi alabilirsiniz.",
                                                        "Hata",
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Hand);
                    // Both branches do the same thing, because an OK-only box has no other real
                    // choice. Every button is re-enabled so the user can pick another folder.
                    if (FoundSp == MessageBoxResult.OK)
                    {
                        checkForGameFiles.Stop();
                        playLGFX.Stop();
                        gfx_button_next.IsEnabled = true;
                        gfx_button_prev.IsEnabled = true;
                        minimize_window.IsEnabled = true;
                        close_window.IsEnabled = true;
                        return;
                    }
                    else
                    {
                        checkForGameFiles.Stop();
                        playLGFX.Stop();
                        gfx_button_next.IsEnabled = true;
                        gfx_button_prev.IsEnabled = true;
                        minimize_window.IsEnabled = true;
                        close_window.IsEnabled = true;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// The next window is shown before this one closes, so under the default shutdown mode the
        /// application never has no windows; Stop is needed because a DispatcherTimer keeps ticking
        /// after Close and would open another ProgressWindow every 2 s.
        /// </summary>
        private void swapToInstallPage_Tick(object sender, EventArgs e)
        {
            ProgressWindow installTrFiles = new ProgressWindow();
            installTrFiles.Show();
            this.swapToInstallPage.Stop();
            this.Close();
        }
        /// <summary>
        /// Goes back to ReadmeWindow_11; only a folder that holds the marker file brings up a
        /// Yes/No confirmation first, and No keeps this page.
        /// </summary>
        private void click_prev(object sender, RoutedEventArgs e)
        {
            if (install_folder_label.Text == "")
            {
                ReadmeWindow_11 readmeWindow = new ReadmeWindow_11();
                readmeWindow.Show();
                this.Close();
            }
            else
            {
                string checkbf4file = install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb";
                if (System.IO.File.Exists(@checkbf4file))
                {
                    //Pop-up added because game folder is chosen and going back.
                    var resultMsgBox = System.Windows.MessageBox.Show("Yamanın kurulacağı dizini seçtiniz, geri dönmek istediğinizden emin misiniz?",
                                             "Uyarı",
                                             MessageBoxButton.YesNo,
                                             MessageBoxImage.Warning);
                    // The box offers only Yes and No, so the else branch is the Yes case.
                    if (resultMsgBox == MessageBoxResult.No)
                    {
                        return;
                    }
                    else
                    {
                        ReadmeWindow_11 readmeWindow = new ReadmeWindow_11();
                        readmeWindow.Show();
                        this.Close();
                    }
                }
                else
                {
                    // A folder without the game is dropped without asking, as there is nothing
                    // chosen to lose.
                    ReadmeWindow_11 readmeWindow = new ReadmeWindow_11();
                    readmeWindow.Show();
                    this.Close();
                }
            }
        }
        private void install_help_click(object sender, RoutedEventArgs e)
        {
            // ShowDialog holds this handler until the help window closes, and this page takes no
            // input meanwhile.
            SelectionHelper selectHelp = new SelectionHelper();
            selectHelp.ShowDialog();
        }
        private void minimize_window_b(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        private void close_window_b(object sender, RoutedEventArgs e)
        {
            // Only shows QBox modally; this handler neither closes the window nor stops any timers
            // itself.
            QBox shutdown_com = new QBox();
            shutdown_com.ShowDialog();
        }
        /// <summary>
        /// Unlike the other checks, this one also tests the marker file, so a new path enables Next
        /// only when the folder holds the game.
        /// </summary>
        private void Install_folder_label_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (install_folder_label.Text == "")
            {
                gfx_button_next.IsEnabled = false;
                gfx_button_next.Opacity = 0.5;
                gfx_button_prev.Opacity = 1;
            }
            else
            {
                string checkbf4file = install_folder_label.Text + "\\Data\\Win32\\Levels\\SP\\SP_Suez\\SP_Suez.sb";
                if (System.IO.File.Exists(@checkbf4file))
                {
                    gfx_button_next.IsEnabled = true;
                    gfx_button_next.Opacity = 1;
                    gfx_button_prev.Opacity = 0.7;
                }
                else
                {
                    gfx_button_next.IsEnabled = false;
                    gfx_button_next.Opacity = 0.5;
                    gfx_button_prev.Opacity = 1;
                }
            }
        }
    }




}
