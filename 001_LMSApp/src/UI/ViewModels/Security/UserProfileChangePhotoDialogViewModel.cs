/*
 * Backs a dialog where the signed-in user picks a new profile photo, either from the device
 * gallery or by taking one with the camera. Each source command first checks and requests the
 * device permissions it needs. If they are refused, it shows an alert and stops; otherwise it
 * passes the resulting media file to PrepareFileAndAndCloseModal. That method goes back to the
 * previous page with the file under the navigation key "fileToCrop", which
 * UserProfilePageViewModel.OnNavigatedTo reads. The displayed User is read from the app context
 * when the dialog is built.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.Security;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Helpers;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Navigation;

namespace LMS.App.UI.ViewModels.Security
{
    public class UserProfileChangePhotoDialogViewModel : BaseViewModel
    {
        private User _user;

        /// <summary>
        /// Raises a change notification only when a different value is assigned, so assigning the
        /// same user again does not refresh the bindings.
        /// </summary>
        public User User
        {
            get => _user;
            set
            {
                if (Equals(_user, value))
                    return;

                _user = value;
                OnPropertyChanged();
            }
        }

        public UserProfileChangePhotoDialogViewModel(
            
            System.Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            System.Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            System.Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            System.Lazy<IAppContext> appContext
            
            ) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            InitializeCommands();

            // Reading Value forces the lazily resolved app context to be created at the moment
            // this dialog model is constructed.
            User = _appContext.Value.User;
        }

        private DelegateCommand _closeDialogCommand;

        public DelegateCommand CloseDialogCommand
        {
            get => _closeDialogCommand;
            protected set
            {
                if (Equals(_closeDialogCommand, value))
                {
                    return;
                }

                _closeDialogCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _selectFromGalleryCommand;

        public DelegateCommand SelectFromGalleryCommand
        {
            get => _selectFromGalleryCommand;
            protected set
            {
                if (Equals(_selectFromGalleryCommand, value))
                {
                    return;
                }

                _selectFromGalleryCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _takeAPhotoCommand;

        public DelegateCommand TakeAPhotoCommand
        {
            get => _takeAPhotoCommand;
            protected set
            {
                if (Equals(_takeAPhotoCommand, value))
                {
                    return;
                }

                _takeAPhotoCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes the commands that represent the user actions.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            CloseDialogCommand = CreateCommand(ExecuteCloseDialogCommand);
            SelectFromGalleryCommand = CreateCommand(ExecuteSelectFromGalleryCommand);
            TakeAPhotoCommand = CreateCommand(ExecuteTakeAPhotoCommand);
        }

        protected virtual async Task ExecuteCloseDialogCommand(CancellationToken cancellationToken)
        {
            // Goes back without navigation parameters, so the calling page finds no "fileToCrop"
            // key and starts no crop.
            await _navigationService.GoBackAsync();
        }

        protected virtual async Task ExecuteSelectFromGalleryCommand(CancellationToken cancellationToken)
        {
            // The gallery path asks only for storage permission; the camera path below also needs
            // camera permission.
            var hasPermission = await PermissionHelper.CheckAndRequestPermissions(Permission.Storage);

            if (!hasPermission)
            {
                await _dialogService.AlertAsync(Expressions.GenericError, Expressions.MediaWebViewPageSelectFromGalleryPermissionError, Expressions.Ok);

                return;
            }

            // The picked file, which may be null, goes straight on; PrepareFileAndAndCloseModal
            // treats null as nothing chosen.
            var file = await CrossMedia.Current.PickPhotoAsync();

            await PrepareFileAndAndCloseModal(file);
        }

        protected virtual async Task ExecuteTakeAPhotoCommand(CancellationToken cancellationToken)
        {
            var hasPermission = await PermissionHelper.CheckAndRequestPermissions(Permission.Camera, Permission.Storage);

            if (!hasPermission)
            {
                await _dialogService.AlertAsync(Expressions.GenericError, Expressions.MediaWebViewPageTakePhotoPermissionError, Expressions.Ok);

                return;
            }
            // SaveToAlbum is false, so the captured image is not also written to the device's
            // photo album.
            var storeOptions = new StoreVideoOptions
            {
                SaveToAlbum = false
            };
            var file = await CrossMedia.Current.TakePhotoAsync(storeOptions);

            await PrepareFileAndAndCloseModal(file);
        }

        /// <summary>
        /// Only a non-null file closes the dialog. With null the method returns without navigating
        /// and leaves the dialog open for another choice. The file goes back under the key
        /// "fileToCrop", which must match the key checked in
        /// UserProfilePageViewModel.OnNavigatedTo.
        /// </summary>
        protected async Task PrepareFileAndAndCloseModal(MediaFile mediaFile)
        {
            if (mediaFile != null)
            {
                var navigationParameters = new NavigationParameters
                {
                    { "fileToCrop", mediaFile }
                };

                await _navigationService.GoBackAsync(navigationParameters);
            }
        }
    }
}
