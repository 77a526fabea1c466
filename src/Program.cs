/*
 * Starts the desktop program: settings are read from appsettings.json into classUser before the
 * main window exists, so classSQL has its connection values and row limit from the start.
 * Power-mode events then keep classUser.boolComputerAsleep current, the window's Resize handler
 * keeps classUser.mainWindowState current, and Application.Run blocks until the window closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Win32;

namespace Drarivel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            NacitajNastavenia();
            // classSQL runs no query while the window is minimized or the computer sleeps.
            SystemEvents.PowerModeChanged += (s, e) =>
            {
                if (e.Mode == PowerModes.Suspend)
                    classUser.boolComputerAsleep = true;
                else if (e.Mode == PowerModes.Resume)
                    classUser.boolComputerAsleep = false;
            };
            frmNacenovanie okno = new frmNacenovanie();
            // Minimizing and restoring a form raise Resize, so the stored state follows every
            // change between Normal, Minimized and Maximized.
            okno.Resize += (s, e) => classUser.mainWindowState = okno.WindowState;
            Application.Run(okno);
        }

        /// <summary>
        /// Reads appsettings.json from the program's folder into classUser.
        /// </summary>
        internal static void NacitajNastavenia()
        {
            IConfiguration config = new ConfigurationBuilder()
                .AddJsonFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json"))
                .Build();
            classUser.AppOptions = config.GetSection("AppOptions").Get<AppOptions>();
            // GetValue gives 0 when the key is absent.
            classUser.LimitSqlPrikazu = config.GetValue<int>("LimitSqlPrikazu");
        }
    }
}
