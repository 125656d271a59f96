using System;
using AutoUpdater.Views;

namespace AutoUpdater.Controllers
{
    public sealed class AboutController : IDisposable
    {
        private AboutForm _aboutForm;

        public void Execute()
        {
            if (_aboutForm == null)
                _aboutForm = new AboutForm();
            _aboutForm.ShowDialog();
        }

        public void Dispose()
        {
            if (_aboutForm != null)
                _aboutForm.Dispose();
        }
    }
}
