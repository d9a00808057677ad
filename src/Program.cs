using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics;

namespace ArduinoConsole
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Real-time priority is requested before the administrator check below, so it is
            // applied even when that check later ends the process.
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.RealTime;
       
            // Windows Version Requirements
            // Gets the version of the current operating system.
            OperatingSystem osInfo = Environment.OSVersion;
            // Gets the current platform identifier and version number.
            if (osInfo.Version.Major < 6)
            {
                // Only version 6.1 gets past these three checks; major versions below 6 are
                // refused here.
                MessageBox.Show("The TimeBox Software Legacy version runs on Microsoft Windows 7.", "Windows version error");
                Environment.Exit(1);
            }
            else if (osInfo.Version.Minor == 0) // Windows Vista
            {
                // Version 6.0 is refused.
                MessageBox.Show("The TimeBox Software Legacy version runs on Microsoft Windows 7.", "Windows version error");
                Environment.Exit(1);
            }
            else if (osInfo.Version.Minor >= 2) // > Windows 7
            {
                // Minor versions from 2 upward are refused.
                MessageBox.Show("The TimeBox Software Legacy version runs on Microsoft Windows 7. Contact your vendor to obtain a TimeBox XS version.", "Windows version error");
                Environment.Exit(1);
            }


            // Program must be run as Administrator
            if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
            {
                MessageBox.Show("Please run the TimeBox software as Administrator.", "TimeBox Administrator setting error");
                // Every refusal exits with code 1 before any form is created.
                Environment.Exit(1);
            }
            // Program must be run using UTC time
            if (TimeZoneInfo.Local.BaseUtcOffset != TimeSpan.Zero || TimeZoneInfo.Local.SupportsDaylightSavingTime)
            {
                // A zone at zero offset that changes with the seasons is refused too, so the
                // clock keeps UTC all year.
                MessageBox.Show("Please modify your Time zone to (UTC) Coordinated Universal Time, and restart the program.", "TimeBox UTC setting error");
                Environment.Exit(1);
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormInterphase());
        }
    }
}
