/*
 * Lets only one copy run: at startup, if another process on this machine has the same name, the
 * process exits with code -1 before normal startup.
 */
using System;
using System.Windows;

namespace IxreLin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Errors while listing processes are ignored, so startup simply goes on.
            try
            {
                System.Diagnostics.Process CurrentProcess = System.Diagnostics.Process.GetCurrentProcess();
                if (System.Diagnostics.Process.GetProcessesByName(CurrentProcess.ProcessName, CurrentProcess.MachineName).Length > 1) System.Environment.Exit(-1);
            }
            catch (Exception)
            {
            }
            base.OnStartup(e);
        }
    }
}
