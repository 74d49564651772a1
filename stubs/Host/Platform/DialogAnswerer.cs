// Stands in for the Android alert and action-sheet dialogs behind Page.DisplayAlert and
// Page.DisplayActionSheet: each one is printed and waits for the Host's choose command.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LMS.Host.Platform
{
    /// <summary>
    /// Keeps the dialogs on screen, last opened on top, and answers them with a chosen button.
    /// </summary>
    public class DialogAnswerer
    {
        private readonly List<object> _open = new List<object>();

        private readonly Action<string> _print;

        public DialogAnswerer(Action<string> print)
        {
            _print = print;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Open(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Open(args));
        }

        public bool HasOpen
        {
            get
            {
                lock (_open)
                {
                    return _open.Count > 0;
                }
            }
        }

        /// <summary>
        /// One line per open dialog, bottom first.
        /// </summary>
        public IReadOnlyList<string> Describe()
        {
            lock (_open)
            {
                return _open.Select(Describe).ToList();
            }
        }

        /// <summary>
        /// Answers the top dialog with the button whose text is <paramref name="button"/>
        /// (case-insensitive); false when no dialog is open or it has no such button.
        /// </summary>
        public bool TryChoose(string button, out string answer)
        {
            object top;
            lock (_open)
            {
                top = _open.LastOrDefault();
            }

            answer = null;
            if (top is AlertArguments alert)
            {
                if (Same(button, alert.Accept))
                    answer = alert.Accept;
                else if (Same(button, alert.Cancel))
                    answer = alert.Cancel;
                else
                    return false;

                Close(top);
                alert.SetResult(answer == alert.Accept);
                return true;
            }

            if (top is ActionSheetArguments sheet)
            {
                answer = new[] { sheet.Cancel, sheet.Destruction }.Concat(sheet.Buttons ?? Enumerable.Empty<string>())
                                                                  .FirstOrDefault(b => Same(button, b));
                if (answer == null)
                    return false;

                Close(top);
                sheet.SetResult(answer);
                return true;
            }

            return false;
        }

        private void Open(object args)
        {
            lock (_open)
            {
                _open.Add(args);
            }
            _print(Describe(args));
        }

        private void Close(object args)
        {
            lock (_open)
            {
                _open.Remove(args);
            }
        }

        private static bool Same(string chosen, string button) =>
            button != null && string.Equals(chosen.Trim(), button.Trim(), StringComparison.OrdinalIgnoreCase);

        private static string Describe(object args)
        {
            if (args is AlertArguments alert)
                return $"alert: {alert.Title} | {alert.Message} | buttons: {Buttons(alert.Accept, alert.Cancel)}";

            var sheet = (ActionSheetArguments)args;
            return $"action sheet: {sheet.Title} | buttons: {Buttons((sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Destruction, sheet.Cancel }).ToArray())}";
        }

        private static string Buttons(params string[] buttons) =>
            string.Join(" ", buttons.Where(b => b != null).Select(b => "[" + b + "]"));
    }
}
