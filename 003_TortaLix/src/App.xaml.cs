/*
 * Keeps one copy of the program running: at startup, if another process with the same name exists
 * on this machine, this one exits with code -1 before WPF startup runs.
 */
using System;
using System.Windows;

namespace TortaLix
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                System.Diagnostics.Process currentProc = System.Diagnostics.Process.GetCurrentProcess();

                // The count includes this process, so more than one means another copy is running;
                // an error during the check is swallowed and startup continues.
                if (System.Diagnostics.Process.GetProcessesByName(currentProc.ProcessName,currentProc.MachineName).Length>1)
                    System.Environment.Exit(-1);
                
            }
            catch (Exception)
            {
               
            }
            base.OnStartup(e);
        }


    }
}
