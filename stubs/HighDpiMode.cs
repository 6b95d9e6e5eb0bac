/*
 * Stand-in for the .NET 6 Windows Forms high DPI API (HighDpiMode and
 * Application.SetHighDpiMode), which neither net48 nor Mono has.
 */
using System.Windows.Forms;
namespace IxneLia
{
    public enum HighDpiMode
    {
        SystemAware = 1
    }

    internal static class ApplicationHighDpiExtensions
    {
        extension(Application)
        {
            // Mono on X11 has no process DPI mode to set, so this reports that none was set.
            public static bool SetHighDpiMode(HighDpiMode highDpiMode) => false;
        }
    }
}
