/*
 * Downloads the installer for the edition chosen by the constructor flag, shows its progress and
 * runs it. Window_Loaded picks a temporary folder into path and then starts the download, so path
 * must be set before StartDownloadint reads it. WebClient raises the progress and completion
 * events, which update the bar and then launch the downloaded package and end the process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;

namespace FileEncryption
{
    public partial class UpdateApp : Window
    {
        private string fullVerion;
        private string path = "";
        public UpdateApp(string _fullVerion)
        {
            InitializeComponent();
            fullVerion=_fullVerion;

        }

        /// <summary>
        /// Takes the first folder that exists: the Windows Temp folder, then the user temp path,
        /// and otherwise a Temp folder created at the root of the system drive.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if(Directory.Exists("C:\\Windows\\Temp\\"))
            {
                path= "C:\\Windows\\Temp\\";
            }
            else if(Directory.Exists(Path.GetTempPath()))
            {
                path = Path.GetTempPath();
            }
            else
            {
                string drive = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
                var str = drive + "Temp\\";
                if (!Directory.Exists(str))
                {
                    Directory.CreateDirectory(str);
                }
                path = str;

            }

            // The close button stays disabled while downloading; only a failed launch re-enables
            // it.
            btnX.IsEnabled = false;
            StartDownloadint();
        }
        private void StartDownloadint()
        {
            // Both package names are cleared so no earlier download remains under either name.
            if (File.Exists(path + "FileEncryptionDemo.msi"))
            {
                File.Delete(path + "FileEncryptionDemo.msi");
            }
            if (File.Exists(path + "FileEncryption.msi"))
            {
                File.Delete(path + "FileEncryption.msi");
            }

            WebClient client = new WebClient();
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
            // Only the exact string Full selects the full package; any other value, including
            // null, gets the demo.
            if (fullVerion == "Full")
            {
                client.DownloadFileAsync(new Uri("https://updates.example/2021/FileEncryption/FileEncryption.msi"), path + "FileEncryption.msi");

            }
            else
            {
                client.DownloadFileAsync(new Uri("https://updates.example/2021/FileEncryption/FileEncryptionDemo.msi"), path + "FileEncryptionDemo.msi");

            }

        }
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            double bytesIn = e.BytesReceived;
            double totalBytes = e.TotalBytesToReceive;
            // For example, 512 of 2048 bytes gives 25, which is truncated to a whole percentage
            // for the bar.
            double percentage = bytesIn / totalBytes * 100;
            progressBar.Value = int.Parse(Math.Truncate(percentage).ToString());
        }
        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // Recomputes the same file name StartDownloadint chose, from the same flag.
                string fileName = fullVerion == "Full" ? "FileEncryption.msi" : "FileEncryptionDemo.msi";
                Process.Start(path + fileName);
                // Ends this process with exit code 1 once the installer has been started.
                Environment.Exit(1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                btnX.IsEnabled = true;
                this.Close();
            }
        }

        private void btnX_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void StackPanel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
