/*
 * Holds three app settings as observable properties, with no persistence attributes. Each setter
 * compares the new value with the stored one and raises PropertyChanged only when they differ. The
 * constructor calls Clear, which assigns the defaults through those same setters.
 */
using System;
using System.ComponentModel;

namespace LMS.App.Domain.Entities.Core
{
    public class Configurations : INotifyPropertyChanged
    {
        private string loginFieldType;
        private bool showNotificationWidget;
        private bool qrCodeScannerActive;

        public string LoginFieldType {
            get => loginFieldType;
            set
            {
                // Ordinal comparison is case-sensitive, so "login" replacing "LOGIN" counts as a
                // change and raises the event; null against null counts as equal.
                if (string.Equals(loginFieldType, value, StringComparison.Ordinal)) return;

                loginFieldType = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoginFieldType)));
            }
        }

        public bool ShowNotificationWidget {
            get => showNotificationWidget;
            set
            {
                if (showNotificationWidget == value) return;

                showNotificationWidget = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowNotificationWidget)));
            }
        }

        public bool QRCodeScannerActive {
            get => qrCodeScannerActive;
            set
            {
                if (qrCodeScannerActive == value) return;

                qrCodeScannerActive = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(QRCodeScannerActive)));
            }
        }


        public Configurations()
        {
            // No handler can be subscribed yet, so the events Clear raises here reach nobody.
            Clear();
        }

        /// <summary>
        /// Called later, it raises PropertyChanged only for properties not already at their
        /// default; if only QRCodeScannerActive is true, exactly one event fires.
        /// </summary>
        public void Clear()
        {
            LoginFieldType = "LOGIN";
            ShowNotificationWidget = false;
            QRCodeScannerActive = false;
        }


        /// <summary>
        /// The attribute targets the compiler-generated delegate field, so subscribers are left out
        /// of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
