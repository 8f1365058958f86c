using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace FileEncryption
{
    public partial class MainPage : Page
    {
#if DEMO
        private string fullVerion = "Demo";
#else
        private string fullVerion = "Full";
#endif
        public MainPage()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            if (dlg.ShowDialog() == true)
            {
                txtFile.Text = dlg.FileName;
            }
        }

        private void btnEncrypt_Click(object sender, RoutedEventArgs e)
        {
            ProcessFile(false);
        }

        private void btnDecrypt_Click(object sender, RoutedEventArgs e)
        {
            ProcessFile(true);
        }

        private void ProcessFile(bool decrypt)
        {
            string file = txtFile.Text;
            if (!File.Exists(file))
            {
                ShowMessage("Choose a file that exists.");
            }
            else if (txtPassword.Password == "")
            {
                ShowMessage("Enter a password.");
            }
            else if (decrypt && !file.EndsWith(".enc", StringComparison.OrdinalIgnoreCase))
            {
                ShowMessage("Only a .enc file can be decrypted.");
            }
            else
            {
                try
                {
                    string written = decrypt ? FileCrypto.Decrypt(file, txtPassword.Password) : FileCrypto.Encrypt(file, txtPassword.Password);
                    ShowMessage("Written: " + written);
                }
                catch (CryptographicException ex)
                {
                    ShowMessage(ex.Message);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void ShowMessage(string message)
        {
            mbx msg = new mbx();
            msg.Height = 240;
            msg.ShowMessage(message, "File Encryption", mbx.buttons.Ok);
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            new UpdateDialog(fullVerion).ShowDialog();
        }
    }
}
