/*
 * Hosts the image-cropping screen. It receives an image stream and a target crop size as
 * navigation parameters and exposes them as bindable properties for the view. Two commands leave
 * the screen: cancel simply returns to the previous page, while finish hands the cropped bytes
 * from the view to a rebuilt master-detail stack that ends on the user profile page. The
 * parameters are read only in OnNavigatedTo, so the bound properties keep their default values
 * until navigation arrives.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Security;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LMS.App.UI.ViewModels
{
    public class ImageCropperPageViewModel : BaseViewModel
    {
        public ImageCropperPageViewModel(Lazy<IConnectivityService> connectivityService,
                                         IDialogService dialogService,
                                         Lazy<IDownloadService> downloadService,
                                         INavigationService navigationService,
                                         Lazy<INotificationSentService> notificationSentService,
                                         IPushNotificationService pushNotificationService,
                                         Lazy<IAppContext> appContext)
            : base(connectivityService,
                   dialogService,
                   downloadService,
                   navigationService,
                   notificationSentService,
                   pushNotificationService,
                   appContext)
        {
            // Commands are created here so they exist before the view binds to them.
            // InitializeCommands is virtual, so an override runs before any subclass constructor
            // body has set its own fields.
            InitializeCommands();
        }

        private int _cropWidth;
        public int CropWidth
        {
            get => _cropWidth;
            set
            {
                if (_cropWidth == value)
                    return;

                _cropWidth = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.CropWidth);
            }
        }

        private int _cropHeight;
        public int CropHeight
        {
            get => _cropHeight;
            set
            {
                if (_cropHeight == value)
                    return;

                _cropHeight = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.CropHeight);
            }
        }

        private Stream _imageToCrop;
        public Stream ImageToCrop
        {
            get => _imageToCrop;
            set
            {
                // Stream does not override Equals, so this is a reference comparison. Assigning
                // the same stream object again raises no change notification.
                if (Equals(_imageToCrop, value))
                    return;

                _imageToCrop = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.ImageToCrop);
            }
        }

        private DelegateCommand _cancelCropImageCommand;
        public DelegateCommand CancelCropImageCommand
        {
            get => _cancelCropImageCommand;
            private set
            {
                if (Equals(_cancelCropImageCommand, value))
                    return;

                _cancelCropImageCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.CancelCropImageCommand);
            }
        }

        private DelegateCommand<byte[]> _finishCropImageCommand;
        public DelegateCommand<byte[]> FinishCropImageCommand
        {
            get => _finishCropImageCommand;
            private set
            {
                if (Equals(_finishCropImageCommand, value))
                    return;

                _finishCropImageCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.FinishCropImageCommand);
            }
        }

        #region Command Intializers
        protected virtual void InitializeCommands()
        {
            CancelCropImageCommand = CreateCommand(CancelCrop);
            FinishCropImageCommand = CreateCommand<byte[]>(FinishCrop);
        }
        #endregion

        #region Life Cycle Methods
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The stream is the one required parameter. Without it the page fails at once with
            // ArgumentException instead of showing an empty cropper.
            if (!parameters.ContainsKey("stream"))
                throw new ArgumentException("Cannot crop a image without a stream.");

            ImageToCrop = (Stream)parameters["stream"];
            CropWidth = parameters.GetValue<int>("width");
            CropHeight = parameters.GetValue<int>("height");
        }
        #endregion

        #region Command Actions
        /// <summary>
        /// Leaves without passing anything back. The token is accepted only to match the command
        /// signature and is not used.
        /// </summary>
        private async Task CancelCrop(CancellationToken cancellationToken) =>
            await _navigationService.GoBackAsync();

        /// <summary>
        /// The cropped bytes arrive as the command parameter from the view and are forwarded under
        /// the "croppedFile" key. The receiving page must read that same key.
        /// </summary>
        private async Task FinishCrop(byte[] croppedFile, CancellationToken cancellationToken)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("croppedFile", croppedFile);

            // The whole navigation stack is replaced rather than popped, so the cropper and the
            // pages that led to it can no longer be reached with the back button.
            await _navigationService.ClearStackAndNavigateAsync<Views.MasterDetailPage, NavigationPage, UserProfilePage>(navigationParameters, true);
        }
        #endregion
    }
}
