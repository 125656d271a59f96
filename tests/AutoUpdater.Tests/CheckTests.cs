using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AutoUpdater.Controllers;
using AutoUpdater.Library.Scanners;
using AutoUpdater.Library.Settings;
using AutoUpdater.Views;
using Xunit;

namespace AutoUpdater.Tests
{
    public class CheckTests : IDisposable
    {
        private readonly int _port = FreePort();
        private readonly CheckController _checkController;

        public CheckTests()
        {
            TestSettings.Set("http://127.0.0.1:" + _port + "/updates/", "");
            var settingsConfigurator = new SettingsConfigurator();
            var registry = new TestRegistry { LocalMachine = new TestRegistryKey("Demo", "1.0") };
            _checkController = new CheckController(null, new ScannerManager(registry, settingsConfigurator), settingsConfigurator);
        }

        public void Dispose()
        {
            _checkController.Dispose();
            TestSettings.Set(null, "");
        }

        [Fact]
        public async Task CheckPostsTheSoftwareAndResolvesThePageAddress()
        {
            using (var listener = Listen())
            {
                Task<string> posted = AnswerOnce(listener, "/updates/page/7\n");

                string url = _checkController.Check();

                Assert.Equal("http://127.0.0.1:" + _port + "/updates/page/7", url);
                Assert.Equal("software=[{\"name\":\"Demo\",\"client_version\":\"1.0\"}]", Uri.UnescapeDataString(await posted));
                // The background check asks again only a day after this time.
                Assert.True(DateTime.Now - new SettingsConfigurator().GetLastCheckTime() < TimeSpan.FromMinutes(1));
            }
        }

        [Fact]
        public void BlankAnswerMeansNothingIsNewer()
        {
            using (var listener = Listen())
            {
                AnswerOnce(listener, " ");
                Assert.Null(_checkController.Check());
            }
        }

        [Fact]
        public void ClosedPortGivesWebException()
        {
            Assert.Throws<WebException>(() => _checkController.Check());
        }

        [Fact]
        public void UpdatesBalloonOpensThePageOnlyForItsOwnClick()
        {
            // The page address is an executable file here, which Mono starts in place of a browser.
            string page = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(page, "#!/bin/sh\necho opened >> " + page + ".log\n");
            Process.Start("chmod", "+x " + page).WaitForExit();
            using (var mainForm = new MainForm(null))
            {
                var trayIcon = (NotifyIcon)typeof(MainForm).GetField("_sysTrayIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mainForm);
                MethodInfo balloonClicked = typeof(NotifyIcon).GetMethod("OnBalloonTipClicked", BindingFlags.NonPublic | BindingFlags.Instance);

                mainForm.ShowAvailableUpdatesMessage(page);
                // Windows reports a click on the balloon without closing it; the second click is a later balloon's.
                balloonClicked.Invoke(trayIcon, new object[] { EventArgs.Empty });
                balloonClicked.Invoke(trayIcon, new object[] { EventArgs.Empty });
                Thread.Sleep(2000);

                Assert.Equal(new[] { "opened" }, File.ReadAllLines(page + ".log"));
            }
        }

        private HttpListener Listen()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + _port + "/updates/");
            listener.Start();
            return listener;
        }

        private static Task<string> AnswerOnce(HttpListener listener, string answer)
        {
            return Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                return body;
            });
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
