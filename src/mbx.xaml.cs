/*
 * A modal message window: ShowMessage fills the title and text blocks and shows it, btnX closes
 * it, and dragging the StackPanel moves it.
 */
using System.Windows;

namespace FileEncryption
{
    public partial class mbx : Window
    {
        public enum buttons { Ok }

        public mbx()
        {
            InitializeComponent();
        }

        public void ShowMessage(string message, string caption, buttons button)
        {
            Title = caption;
            txtCaption.Text = caption;
            txtMessage.Text = message;
            // ShowDialog blocks, so the caller resumes only once the window is closed.
            this.ShowDialog();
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
