// Stands in for the Android head's IToastNativeService: a toast is printed.
using System;
using LMS.App.Domain.Contracts.UI.Native;

namespace LMS.Host.Droid
{
    public class ToastNativeService : IToastNativeService
    {
        private readonly Action<string> _print;

        public ToastNativeService(Action<string> print)
        {
            _print = print;
        }

        public void LongAlert(string message) => _print("toast (long): " + message);

        public void ShortAlert(string message) => _print("toast (short): " + message);
    }
}
