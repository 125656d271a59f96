/*
 * Entry point: with -go as the first argument it only opens the site and returns; otherwise it
 * refuses to start a second copy, then runs the tray controller until the message loop ends and
 * disposes it.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using AutoUpdater.Helpers;
using AutoUpdater.Controllers;
using AutoUpdater.Properties;

namespace AutoUpdater
{
    public static class Program
    {
        private static Mutex _mutex;

        private static bool AnotherCopyStarted()
        {
            bool isCreated;
            // A named mutex keyed by the product name: isCreated is false when another process
            // already owns that name, and the static field keeps the mutex alive for the life of
            // the process.
            _mutex = new Mutex(false, Application.ProductName, out isCreated);
            return !isCreated;
        }

        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "-go")
            {
                BrowserHelper.Start(Resources.SiteMainUrl);
                return;
            }

            if (AnotherCopyStarted())
            {
                MessageBox.Show(Resources.ProgramAlreadyStartedMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                Application.ExitThread();
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (MainController controller = new MainController())
            {
                controller.Execute();
            }
        }
    }
}
