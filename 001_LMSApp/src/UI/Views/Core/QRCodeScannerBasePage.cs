/*
 * Base page that exposes a bindable ScanCommand, which a view model can bind to so it receives
 * scan results.
 */
using System.Windows.Input;

using Xamarin.Forms;

using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Views.Base;

namespace LMS.App.UI.Views.Core
{
	public class QRCodeScannerBasePage : BaseVMContentPage
	{
        #region Properties

        public ICommand ScanCommand
        {
            get { return (ICommand)GetValue(ScanCommandProperty); }
            set
            {
                // Assigning the same command again skips both the store write and the change
                // notification.
                if (Equals(ScanCommand, value))
                {
                    return;
                }

                SetValue(ScanCommandProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion
        #region Bindable properties

        /// <summary>
        /// Backing store for ScanCommand. It defaults to null, so nothing runs until one is bound,
        /// and it flows one way from the source.
        /// </summary>
        public static readonly BindableProperty ScanCommandProperty = BindableProperty.Create(
            propertyName: nameof(ScanCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(QRCodeScannerPage),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        #endregion

        #region Contructor(s)

        public QRCodeScannerBasePage()
        {
        }

        #endregion
    }
}
