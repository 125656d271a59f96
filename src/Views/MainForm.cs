/*
 * Hidden form that hosts the tray icon, its context menu, balloon messages and the icon animation,
 * and forwards each menu action to MainController. Left clicks are told apart with two timers set
 * to the system double-click time. A single click waits out _timerClick and then opens the context
 * menu. A double click cancels that timer, runs a check and starts _timerDoubleClick so that the
 * second release is ignored. The animation timer swaps frames from an embedded GIF between
 * StartIconAnimation and StopIconAnimation.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AutoUpdater.Controllers;
using AutoUpdater.Helpers;
using AutoUpdater.Library.Adapters;
using AutoUpdater.Library.Scanners;
using AutoUpdater.Library.Settings;
using AutoUpdater.Properties;
using Helpers;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Library;

namespace AutoUpdater.Views
{
    public class MainForm : Form
    {
        private readonly MainController _controller;
        private NotifyIcon _sysTrayIcon;
        private ContextMenuStrip _sysTrayMenu;
        private Timer _timerClick;
        private Timer _timerDoubleClick;
        private Timer _timerAnimatedIcon;
        /// <summary>
        /// Shared with the balloon click handler; a later ShowAvailableUpdatesMessage overwrites
        /// it.
        /// </summary>
        private string _availableUpdatesUrl;
        private AnimatedIcon _animatedIcon;
        private const int SHOW_BALOON_TIME = 3000;

        public MainForm(MainController controller)
        {
            _controller = controller;
            Initialize();
        }

        private void Initialize()
        {
            _sysTrayMenu = new ContextMenuStrip();
            _sysTrayMenu.Items.Add(Resources.CheckTitle, Resources.CheckIcon, OnCheck);
            _sysTrayMenu.Items.Add(Resources.SettingsTitle, Resources.SettingsIcon, OnSettings);
            _sysTrayMenu.Items.Add(Resources.AboutTitle, Resources.AboutIcon, OnAbout);
            _sysTrayMenu.Items.Add("-");
            _sysTrayMenu.Items.Add(Resources.PortalLinkTitle, Resources.SiteIcon, OnOpenPortal);
            _sysTrayMenu.Items.Add("-");
            _sysTrayMenu.Items.Add(Resources.ExitTitle, Resources.ExitIcon, OnExit);

            _sysTrayIcon = new NotifyIcon();
            _sysTrayIcon.Text = Resources.ProgramName;
            _sysTrayIcon.Icon = Resources.MainIcon;
            _sysTrayIcon.ContextMenuStrip = _sysTrayMenu;
            _sysTrayIcon.Visible = true;
            _sysTrayIcon.MouseDoubleClick += OnMouseDoubleClick;
            _sysTrayIcon.MouseUp += OnMouseUp;

            _timerClick = new Timer();
            // Both click timers use the system double-click time, so a single click is acted on
            // only once no second click can still arrive.
            _timerClick.Interval = SystemInformation.DoubleClickTime;
            _timerClick.Tick += OnTimerClickTick;

            _timerDoubleClick = new Timer();
            _timerDoubleClick.Interval = SystemInformation.DoubleClickTime;
            _timerDoubleClick.Tick += OnTimerDoubleClickTick;

            _timerAnimatedIcon = new Timer();
            // The frame interval comes from a resource string, with 100 ms as the ToInt fallback.
            _timerAnimatedIcon.Interval = Resources.AnimatedIconTime.ToInt(100);
            _timerAnimatedIcon.Tick += OnTimerAnimatedIconTick;

            Stream animatedStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AutoUpdater.Resources.loader.gif");
            // Without the embedded GIF, no animated icon is created.
            if (animatedStream == null) return;
            Image animatedImage = Image.FromStream(animatedStream);
            _animatedIcon = new AnimatedIcon(animatedImage);
        }

        /// <summary>
        /// Each tick shows the next frame of the animated icon.
        /// </summary>
        private void OnTimerAnimatedIconTick(object sender, EventArgs e)
        {
            _sysTrayIcon.Icon = _animatedIcon.GetNextFrame();
        }

        public void StartIconAnimation()
        {
            _timerAnimatedIcon.Start();
        }

        public void StopIconAnimation()
        {
            _timerAnimatedIcon.Stop();
            // Restores the static icon, since the last animation frame would otherwise stay
            // visible.
            _sysTrayIcon.Icon = Resources.MainIcon;
        }

        public void ShowMessage(string title, string message, ToolTipIcon icon = ToolTipIcon.None)
        {
            // The balloon timeout is SHOW_BALOON_TIME, 3000 ms.
            _sysTrayIcon.ShowBalloonTip(SHOW_BALOON_TIME, title, message, icon);
        }

        protected override void OnLoad(EventArgs e) // На старте приложения всегда прячем форму
        {
            Visible = false; // Hide form window.
            ShowInTaskbar = false; // Remove from taskbar.
            base.OnLoad(e);
            ShowMessage(Application.ProductName, Resources.StartMessage, ToolTipIcon.Info);
        }

        private void OnOpenPortal(object sender, EventArgs e)
        {
            _controller.OpenPortal();
        }

        private void OnAbout(object sender, EventArgs e)
        {
            _controller.ShowAbout();
        }

        private void OnSettings(object sender, EventArgs e)
        {
            _controller.ShowSettings();
        }

        private void OnCheck(object sender, EventArgs e)
        {
            _controller.Check();
        }

        private void OnExit(object sender, EventArgs e)
        {
            // The tray icon is disposed before exiting so it leaves the notification area right
            // away instead of lingering until the process ends.
            _sysTrayMenu.Dispose();
            _sysTrayIcon.Dispose();

            _controller.Exit();
        }

        public void ShowAvailableUpdatesMessage(string availableUpdatesUrl)
        {
            _availableUpdatesUrl = availableUpdatesUrl;
            // The click handler is attached per balloon and detached on close or click, so a click
            // only opens the URL of the balloon that was shown.
            _sysTrayIcon.BalloonTipClicked += OpenCheckMessage;
            ShowMessage(Resources.AvailableUpdatesTitle, Resources.AvailableUpdatesMessage, ToolTipIcon.Info);

            // Each call adds one more pair of handlers; RemoveBalloonHandler removes one pair per
            // close or click.
            _sysTrayIcon.BalloonTipClosed += RemoveBalloonHandler;
        }

        private void RemoveBalloonHandler(object sender, EventArgs eventArgs)
        {
            _sysTrayIcon.BalloonTipClicked -= OpenCheckMessage;
            _sysTrayIcon.BalloonTipClosed -= RemoveBalloonHandler;
        }

        private void OpenCheckMessage(object sender, EventArgs eventArgs)
        {
            // Handlers are detached before the URL is opened, so a later balloon does not reuse
            // them.
            RemoveBalloonHandler(sender, eventArgs);
            BrowserHelper.Start(_availableUpdatesUrl);
        }

        private void OnTimerDoubleClickTick(object sender, EventArgs e)
        {
            _timerDoubleClick.Stop();
        }

        private void OnTimerClickTick(object sender, EventArgs eventArgs)
        {
            // NotifyIcon opens its ContextMenuStrip by itself only on a right click, so the
            // non-public ShowContextMenu is called through reflection to show it after a left
            // single click.
            MethodInfo mi = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
            mi.Invoke(_sysTrayIcon, null);
            _timerClick.Stop();
        }

        private void OnMouseUp(object sender, MouseEventArgs args)
        {
            // Right clicks are left to NotifyIcon's own menu, and a release while
            // _timerDoubleClick runs belongs to the double click just handled.
            if (args.Button == MouseButtons.Right || _timerDoubleClick.Enabled) return;
            _timerClick.Start();
        }

        private void OnMouseDoubleClick(object sender, MouseEventArgs args)
        {
            if (args.Button == MouseButtons.Right) return;
            // Cancels the pending single-click menu from the first click and keeps the following
            // release from starting it again.
            _timerClick.Stop();
            _timerDoubleClick.Start();
            OnCheck(sender, args);
        }
    }
}
