/*
 * Hosts the page frame; once loaded, it publishes itself through App.mainWindow and then navigates
 * to MainPage.
 */
using System.Windows;

namespace FileEncryption
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

      

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            App.mainWindow = this;
            ParentFrame.Navigate(new MainPage());

        }
    }
}
