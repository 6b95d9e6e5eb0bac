/*
 * Starts the tool by applying the Windows Forms application settings and then running the main
 * window directly, without the sign-in check.
 */
namespace IxneLia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ApplicationConfiguration.Initialize();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetHighDpiMode(HighDpiMode.SystemAware);

            // 直接启动主窗体，不进行验证
            Application.Run(new MainForm());
        }
    }
}
