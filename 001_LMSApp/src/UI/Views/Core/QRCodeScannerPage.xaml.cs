/*
 * Code-behind for the scanner page: each scan result from the scanner view is forwarded as the
 * argument of ScanCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZXing;
using ZXing.Mobile;

namespace LMS.App.UI.Views.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCodeScannerPage : QRCodeScannerBasePage
    {
        #region Constructor(s)

        public QRCodeScannerPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Overridden events

		protected override void OnAppearing()
		{
			base.OnAppearing();

            // Removing the handler first keeps repeated appearances from attaching it twice, which
            // would run the command twice per scan.
            zXingScannerView.OnScanResult -= OnScanResult;
            zXingScannerView.OnScanResult += OnScanResult;
          }

        #endregion

        #region Methods

        private void OnScanResult(Result result)
        {
            // The command runs on the main thread; with no command bound, the result is dropped.
            Device.BeginInvokeOnMainThread(() =>
            {
                ScanCommand?.Execute(result);
            });
        }

        #endregion
    }
}
