using System;
using System.ComponentModel;
using System.Net;
using System.Security;
using System.Windows.Forms;
using AutoUpdater.Controllers;
using AutoUpdater.Properties;

namespace AutoUpdater.Helpers
{
    public class ExceptionHelper
    {
        public static void DoSafeMethod(MainController controller, Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                ShowException(controller, exception);
            }
        }

        /// <summary>
        /// Runs the action on a worker thread; the completion handler runs back on the calling
        /// (UI) thread, where the icon animation is stopped and any exception is shown.
        /// </summary>
        public void DoAsyncSafeMethod(MainController controller, Action action)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => action();
            worker.RunWorkerCompleted += (sender, e) =>
            {
                controller.StopIconAnimation();
                if (e.Error != null)
                    ShowException(controller, e.Error);
                worker.Dispose();
            };
            worker.RunWorkerAsync();
        }

        private static void ShowException(MainController controller, Exception exception)
        {
            string title = Resources.ErrorTitle;
            string message = exception.Message;
            var webException = exception as WebException;
            if (webException != null)
            {
                title = Resources.ConnectionErrorTitle;
                bool proxyFailed = webException.Status == WebExceptionStatus.ProxyNameResolutionFailure
                                   || webException.Status == WebExceptionStatus.RequestProhibitedByProxy;
                message = String.Format(proxyFailed ? Resources.ProxyConnectionErrorMessage : Resources.UrlNotFoundConnectionErrorMessage, exception.Message);
            }
            else if (exception is SecurityException || exception is UnauthorizedAccessException)
            {
                title = Resources.RegistryErrorTitle;
            }
            controller.ShowMessage(title, message, ToolTipIcon.Error);
        }
    }
}
