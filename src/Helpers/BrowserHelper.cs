/*
 * Opens a URL on a new STA thread without blocking the caller: first through the shell's default
 * handler, and if Process.Start throws, in a WebBrowser control in a new window.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace AutoUpdater.Helpers
{
    public static class BrowserHelper
    {
        public static void Start(string url)
        {
            var thread = new Thread(Show);
            // STA is required by the WebBrowser control used in the fallback.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(url);
        }

        private static void Show(object urlObject)
        {
            var url = (string)urlObject;
            bool success = true;
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception)
            {
                success = false;
            }

            if (success) return;
            var browser = new WebBrowser();
            browser.Navigate(url, true);
        }
    }
}
