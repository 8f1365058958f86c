/*
 * Holds a static reference to the main window for application-wide use.
 */
using System.Windows;

namespace FileEncryption
{
    public partial class App : Application
    {
        public static MainWindow mainWindow;
        
    }
}
