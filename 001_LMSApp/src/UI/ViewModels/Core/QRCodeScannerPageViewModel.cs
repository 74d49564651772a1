/*
 * Scans QR codes and confirms class attendance through the remote class service. For each scan,
 * null characters are removed, the text is parsed as JSON into QRCodeData, and the code acts on
 * its Action. Attendance is sent to the service only after the user accepts a confirmation dialog.
 * The same confirmation can be reached by typing a dotted code by hand. IsBusy gates both entry
 * points, so input arriving while one is being handled is dropped, and failures in either path end
 * in an alert rather than an escaping exception.
 */
namespace LMS.App.UI.ViewModels.Core
{
    using LMS.App.Domain.Contracts.Application.Core;
    using LMS.App.Domain.Contracts.Application.Notification;
    using LMS.App.Domain.Contracts.DistributedServices.Training;
    using LMS.App.Domain.Contracts.Infrastructure.Context;
    using LMS.App.Domain.Contracts.UI;
    using LMS.App.Domain.Entities.Core;
    using LMS.App.Domain.Enum.Core;
    using LMS.App.UI.I18N;
    using LMS.App.UI.ViewModels.Base;
    using LMS.App.UI.Views.Core;
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Navigation;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ZXing;
    using ZXing.Mobile;

    public class QRCodeScannerPageViewModel : BaseViewModel
    {
        #region Protected Read-Only Properties

        protected readonly IClassRemoteService _classRemoteService;
        protected readonly IMessageService _messageService;

        #endregion

        #region Private Members

        /// <summary>
        /// Guard flag: while it is true, new scan results and manual entries return immediately
        /// without doing anything.
        /// </summary>
        private bool _isBusy;
        private MobileBarcodeScanningOptions _scannerOptions;
        private DelegateCommand<Result> _onScanResultCommand;
        private DelegateCommand _enterCodeManuallyCommand;

        #endregion

        #region Public Properties

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;

                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public MobileBarcodeScanningOptions ScannerOptions
        {
            get => _scannerOptions;
            set
            {
                if (Equals(_scannerOptions, value))
                    return;

                _scannerOptions = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors

        public QRCodeScannerPageViewModel(IClassRemoteService classRemoteService, Lazy<IConnectivityService> connectivityService, IDialogService dialogService, Lazy<IDownloadService> downloadService, IMessageService messageService, INavigationService navigationService, Lazy<INotificationSentService> notificationSentService, IPushNotificationService pushNotificationService, Lazy<IAppContext> appContext) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _classRemoteService = classRemoteService;
            _messageService = messageService;
            // Decoding is limited to QR codes, so other barcode formats are never reported to
            // OnScanResultCommand.
            ScannerOptions = new MobileBarcodeScanningOptions
            {
                PossibleFormats = new System.Collections.Generic.List<BarcodeFormat> { BarcodeFormat.QR_CODE }
            };

            InitializeCommands();
        }

        #endregion

        #region Commands

        public DelegateCommand<Result> OnScanResultCommand
        {
            get => _onScanResultCommand;
            protected set
            {
                if (Equals(_onScanResultCommand, value))
                    return;

                _onScanResultCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand EnterCodeManuallyCommand
        {
            get => _enterCodeManuallyCommand;
            protected set
            {
                if (Equals(_enterCodeManuallyCommand, value))
                    return;

                _enterCodeManuallyCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Public Methods

        protected virtual void InitializeCommands()
        {
            // CreateCommand supplies a cancellation token to each handler; neither handler passes
            // it on to the service call.
            OnScanResultCommand = CreateCommand<Result>((value, cancellationToken) => ExecuteOnScanResultCommand(value, cancellationToken));
            EnterCodeManuallyCommand = CreateCommand(cancellationToken => ExecuteEnterCodeManuallyCommand(cancellationToken));
        }

        #endregion

        #region Overrides

        protected override void TryRegisterToolbarItems()
        {
            base.TryRegisterToolbarItems();

            if (ToolbarItems != null && ToolbarItems.Any())
            {
                // Removes the toolbar item whose parameter is this page's own type, so the page
                // doesn't offer navigation to itself; only the first match is removed.
                var itemToRemove = ToolbarItems.Where(x => x.CommandParameter is Type && ((Type)x.CommandParameter).FullName == typeof(QRCodeScannerPage).FullName)
                                               .FirstOrDefault();

                if (itemToRemove != null) ToolbarItems.Remove(itemToRemove);
            }
        }

        #endregion

        #region Private Methods

        private async Task ExecuteOnScanResultCommand(Result value, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                // Embedded null characters are stripped before JSON parsing. Any exception from
                // parsing, the dialogs or the service call lands in the catch below and shows the
                // generic scanner error.
                var data = value.Text.Replace("\0", string.Empty);
                await ParseQRCodeDataAndExecuteAction(data);
            }
            catch (Exception)
            {
                await _dialogService.AlertAsync(Expressions.GenericError, Expressions.PageQRCodeScannerAlertError, Expressions.Ok);
            }
        }

        private async Task ParseQRCodeDataAndExecuteAction(string value)
        {
            // A scan that arrives while another is being handled is dropped silently. The finally
            // block clears the flag even when deserialization throws, so the next scan is accepted
            // after the error alert.
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                // Malformed JSON throws here. A null result, such as the literal text null, takes
                // the wrong-data branch instead.
                var qrCodeData = JsonConvert.DeserializeObject<QRCodeData>(value);

                if (qrCodeData != null)
                {
                    switch (qrCodeData.Action)
                    {
                        case QRCodeDataAction.ConfirmAttendance:
                            // Course, class and topic go on separate lines so the user can check
                            // them before confirming.
                            var resultText = Expressions.PageQRCodeScannerAlertConfirmAttendance + "\n" + qrCodeData.Course + "\n" + qrCodeData.Class + "\n" + qrCodeData.Topic;
                            var resultDialog = await _dialogService.ConfirmAsync(Expressions.DialogGenericTitleWarning, resultText, string.Empty, string.Empty);

                            // Any status other than OK, including cancel, ends without contacting
                            // the service.
                            if (resultDialog.Status == Domain.Enum.UI.DialogResultStatus.OK)
                                await ExecuteConfirmAttendance(qrCodeData.ClassId, qrCodeData.TopicId);

                            break;

                        case QRCodeDataAction.AppleTest:
                            // Shows a fixed success message without asking for confirmation or
                            // calling the service.
                            var resultTextAppleTest = Expressions.PageQRCodeScannerAlertConfirmAttendanceSuccess + "\nCurso Teste QRCode" + "\nTurma TesteQRCode" + "\nAula 01";
                            await _dialogService.AlertAsync(Expressions.DialogGenericTitleWarning, resultTextAppleTest, Expressions.Ok);
                            break;

                        // Any other Action value gets the generic scanner error.
                        default:
                            await _dialogService.AlertAsync(Expressions.GenericError, Expressions.PageQRCodeScannerAlertError, Expressions.Ok);
                            break;
                    }
                }
                else
                {
                    await _dialogService.AlertAsync(Expressions.GenericError, Expressions.PageQRCodeScannerAlertWrongData, Expressions.Ok);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExecuteEnterCodeManuallyCommand(CancellationToken cancellationToken)
        {
            if (IsBusy) return;
            IsBusy = true;

            var resultDialog = await _dialogService.PromptAsync(Expressions.PageQRCodeScannerEnterManually, string.Empty, string.Empty, string.Empty, string.Empty, 0, null);

            if (resultDialog.Status == Domain.Enum.UI.DialogResultStatus.OK)
            {
                try
                {
                    // For "0.12.34" the split gives ["0","12","34"]. The first part is 0 and there
                    // are three parts, so attendance is confirmed for class 12, topic 34.
                    // "1.12.34" and "0.12" get the error alert, and non-numeric parts make
                    // int.Parse throw into the catch below. Parsing ids[0] before checking the
                    // length works because Split always returns at least one element.
                    var ids = resultDialog.Data.Split('.');

                    if (int.Parse(ids[0]) == 0 && ids.Length == 3)
                        await ExecuteConfirmAttendance(int.Parse(ids[1]), int.Parse(ids[2]));
                    else
                        await _dialogService.AlertAsync(Expressions.GenericError, Expressions.PageQRCodeScannerEnterManuallyAlertError, Expressions.Ok);
                }
                catch (Exception)
                {
                    await _dialogService.AlertAsync(Expressions.GenericError, Expressions.PageQRCodeScannerEnterManuallyAlertError, Expressions.Ok);
                }
            }

            // This runs for every prompt result, so a cancelled prompt also frees the flag.
            IsBusy = false;
        }

        private async Task ExecuteConfirmAttendance(long classId, long topicId)
        {
            IsBusy = true;
            IsWaiting = true;

            // The call uses the base class's CancellationToken property, not a token from the
            // command.
            var result = await _classRemoteService.ConfirmAttendance(classId, topicId, CancellationToken);

            // There are two levels of status. The outer one covers the call itself, and
            // result.Data.Status is the API's own answer. A successful call with no data is
            // handled as a failed call.
            if (result.Status == Domain.Enum.OperationResultStatus.Success && result.Data != null)
            {
                if (result.Data.Status == DTO.APIOperationResultStatus.Success)
                {
                    var resultText = Expressions.PageQRCodeScannerAlertConfirmAttendanceSuccess + "\n" + result.Data.Message;
                    await _dialogService.AlertAsync(Expressions.DialogGenericTitleWarning, resultText, Expressions.Ok);
                }
                else
                {
                    await _dialogService.AlertAsync(Expressions.GenericError, result.Data.Message, Expressions.Ok);
                }
            }
            else
            {
                // When the call itself fails, the message service turns its status into a message,
                // given empty strings for the two texts.
                await _messageService.ValidateOperationStatusAndShowMessage(result.Status, string.Empty, string.Empty);
            }

            IsBusy = false;
            IsWaiting = false;
        }

        #endregion
    }
}
