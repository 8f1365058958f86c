/*
 * Shows the running assembly version and, on request, checks an online XML manifest for a newer
 * one. checkUpdate picks the manifest by edition flag, reads its version element and compares it
 * with the assembly version. When the manifest is newer and the user agrees, ProcessUpdate opens
 * UpdateApp with the same flag to download and launch the installer.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;

namespace FileEncryption
{
    public partial class UpdateDialog : Window
    {
        private string fullVerion;
        public UpdateDialog(string _fullVerion)
        {
            InitializeComponent();
            fullVerion = _fullVerion;
        }

        private void btnX_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                txtVersion.Text = "Version: "+ Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }catch(Exception)
            {
                txtVersion.Text = "Not installed";
            }
            
        }
        
        private void StackPanel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnChkUpdate_Click(object sender, RoutedEventArgs e)
        {
            checkUpdate();
        }
        private void checkUpdate()
        {
            Version SLatestVersion = null;
            // The wait cursor applies to the whole application and is reset to null once reading
            // finishes or fails.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            string SPath = "https://updates.example/2021/FileEncryption/FileEncryption.xml";
            // Any edition value other than Full reads the demo manifest.
            if (fullVerion != "Full")
            {
                SPath = "https://updates.example/2021/FileEncryption/FileEncryptionDemo.xml";
            }
                
            XmlTextReader textReader = null;

            try
            {
                textReader = new XmlTextReader(SPath);
                textReader.DtdProcessing = DtdProcessing.Ignore;
                textReader.MoveToContent();
                string SElementName = "";
                // Parsing proceeds only when the root element is named FileEncryption; otherwise
                // SLatestVersion stays null.
                if ((textReader.NodeType == XmlNodeType.Element) && (textReader.Name == "FileEncryption"))
                {
                    while (textReader.Read())
                    {
                        // Remembers the last opened element so a following text node can be
                        // matched to it; each text found under version replaces the previous
                        // value.
                        if (textReader.NodeType == XmlNodeType.Element)
                            SElementName = textReader.Name;
                        else
                        {
                            if ((textReader.NodeType == XmlNodeType.Text) && (textReader.HasValue))
                            {
                                if (SElementName.Equals("version")) SLatestVersion = new Version(textReader.Value);
                            }
                        }
                    }
                }
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
            catch (Exception)
            {
                // Any error, such as an unreachable address, malformed XML or version text that
                // Version cannot parse, ends the check with this message.
                MessageBox.Show("No updates are available.", "File Encryption", MessageBoxButton.OK);
                if (textReader != null)
                {
                    textReader.Close();
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
                return;
            }
            finally
            {
                if (textReader != null)
                {
                    textReader.Close();
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            }
            Version vrsn = Assembly.GetExecutingAssembly().GetName().Version;
            if (vrsn.CompareTo(SLatestVersion) < 0)
            {
                // Built from all four parts, so a Build or Revision missing from the manifest
                // shows as -1.
                var v = SLatestVersion.Major.ToString() + "." + SLatestVersion.Minor.ToString() + "." + SLatestVersion.Build.ToString() + "." +
                    SLatestVersion.Revision.ToString();
                string txt = "Version " +v+ " of File Encryption is now available. " +
                    "Would you like to download the new version?";
                if (MessageBox.Show(txt, "File Encryption",MessageBoxButton.YesNo)==MessageBoxResult.Yes)
                {
                   ProcessUpdate();
                }
            }
            else
            {
                mbx msg = new mbx();
                msg.Height = 240;
                msg.ShowMessage("File Encryption is up to date.", "File Encryption", mbx.buttons.Ok);

            }
        }
        private void ProcessUpdate()
        {
            UpdateApp updt = new UpdateApp(fullVerion);
            // ShowDialog blocks until UpdateApp closes; a successful launch ends the process
            // inside it, so this Close is reached only after the download window closes.
            updt.ShowDialog();
            this.Close();

        }
    }
}
