/*
 * The application settings that the .NET 6 Windows Forms SDK would generate for this project;
 * net48 has no generator, so they are written here.
 */
using System.Windows.Forms;
namespace IxneLia
{
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
        }
    }
}
