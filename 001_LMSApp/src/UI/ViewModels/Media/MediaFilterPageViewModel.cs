/*
 * Backs a media filter page that loads the available media types from a remote service and lets
 * the user pick a filter text and a type. On navigation it reads an optional "text" and "type"
 * from the parameters, keeps the first received type, then runs the page initialization, which
 * loads MediaTypes and preselects the entry whose MediaTypeId matches. FilterTypeIndex links the
 * selection to MediaTypes, with -1 meaning no type. Applying the filter navigates back with an
 * "isFiltering" flag, the text, and the chosen type wrapped in a list.
 */
using LMS.App.DTO.Media;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Application.Notification;

using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.UI.ViewModels.Base;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels.Media
{
    public class MediaFilterPageViewModel : BaseViewModel
    {
        private readonly IMediaTypeRemoteService _mediaTypeRemoteService;
        private readonly IMessageService _messageService;

        /*propiedades de la clase*/
        private IList<MediaTypeBasicDTO> _mediaTypes;
        private string _filterText;
        private int _filterTypeIndex;


        /// <summary>
        /// Holds only the first element of the incoming "type" list, kept until the media types
        /// arrive so its MediaTypeId can be matched to an index.
        /// </summary>
        protected MediaTypeBasicDTO _receivedFilterType;

        private DelegateCommand _initializePageCommand;
        private DelegateCommand _clearFilterTypeCommand;
        private DelegateCommand _filterButtonCommand;
        
        public IList<MediaTypeBasicDTO> MediaTypes
        {
            get => _mediaTypes;
            set
            {
                // List<T> does not override Equals, so this is a reference check: assigning any
                // new list, even with the same items, raises the change notification.
                if (Equals(_mediaTypes, value))
                    return;

                _mediaTypes = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.MediaTypes);
            }
        }

        public string FilterText
        {
            get => _filterText;
            set
            {
                // Ordinal comparison: null to null returns early without notifying, while a change
                // in letter case counts as a change.
                if (String.Equals(_filterText, value, StringComparison.Ordinal))
                    return;

                _filterText = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.FilterText);
            }
        }

        public int FilterTypeIndex
        {
            get => _filterTypeIndex;
            set
            {
                if (_filterTypeIndex == value)
                    return;
                _filterTypeIndex = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.FilterTypeIndex);
            }
        }
       
        /*Constructores de la clase*/
        public MediaFilterPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
                        IMediaTypeRemoteService mediaTypeRemoteService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext
        ) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _mediaTypeRemoteService = mediaTypeRemoteService;
            _messageService = messageService;

            // The backing fields start as null and 0, so only the FilterTypeIndex assignment
            // raises a notification here; -1 is the same "no type" value used by the clear command
            // and the filter button.
            FilterText = null;
            FilterTypeIndex = -1;

            

            // The commands must exist before OnNavigatedTo calls InitializePageCommand.Execute.
            InitializeCommands();
        }
        /*Comandos de la clase*/
        public DelegateCommand InitializePageCommand
        {
            get => _initializePageCommand;
            protected set
            {
                if (Equals(_initializePageCommand, value))
                    return;

                _initializePageCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.InitializePageCommand);
            }
        }

        public DelegateCommand ClearFilterTypeCommand
        {
            get => _clearFilterTypeCommand;
            protected set
            {
                if (Equals(_clearFilterTypeCommand, value))
                    return;

                _clearFilterTypeCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.ClearFilterTypeCommand);
            }
        }

        public DelegateCommand FilterButtonCommand
        {
            get => _filterButtonCommand;
            protected set
            {
                if (Equals(_filterButtonCommand, value))
                    return;

                _filterButtonCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.FilterButtonCommand);
            }
        }


        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            ClearFilterTypeCommand = CreateCommand(ExecuteClearFilterTypeCommand);
            FilterButtonCommand = CreateCommand(ExecuteFilterButtonCommand);
        }

        /*Los métodos a implementar de la clase*/

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Each parameter is applied only when not null, so a missing entry leaves the current
            // value untouched.
            if (parameters["text"] != null)
                FilterText = parameters["text"].ToString();

            // The value must be castable to IEnumerable<MediaTypeBasicDTO>; an empty sequence
            // yields null, which later skips the preselection.
            if (parameters["type"] != null)
                _receivedFilterType = ((IEnumerable<MediaTypeBasicDTO>)parameters["type"]).FirstOrDefault();

            // Runs after _receivedFilterType is set, because the initialization reads it to choose
            // the preselected index.
            InitializePageCommand.Execute();
        }

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            var result = await _mediaTypeRemoteService.GetAsync(cancellationToken);

            if (result.Status == OperationResultStatus.Success)
            {
                // Example: with loaded ids [3, 5, 8] and a received id of 5, Where finds the
                // second item and IndexOf gives 1. If no id matches, FirstOrDefault gives null and
                // IndexOf returns -1, so no type is selected.
                MediaTypes = result.Data.Data.ToList();

                //setear Tipo de multimedia recibida
                if (_receivedFilterType != null)
                    FilterTypeIndex = MediaTypes.IndexOf(MediaTypes.Where(x => x.MediaTypeId == _receivedFilterType.MediaTypeId).FirstOrDefault());
            }
            else
            {
                // On any status other than Success, MediaTypes keeps its previous value and the
                // preselection is not applied.
                await _messageService.ValidateOperationStatusAndShowMessage(result.Status);
            }

        }//method

        protected void ExecuteClearFilterTypeCommand()
        {
            // Sets the same -1 sentinel that ExecuteFilterButtonCommand reads as "no type", which
            // makes it send null for "type".
            FilterTypeIndex = -1;
        }

        protected async Task ExecuteFilterButtonCommand(CancellationToken cancellationToken)
        {
            // When FilterTypeIndex is 1, "type" carries a new one-item list holding MediaTypes[1].
            // The list form matches what OnNavigatedTo reads back with FirstOrDefault. The index
            // is resolved against the MediaTypes list current at this moment.
            var navigationParams = new NavigationParameters
            {
                { "isFiltering",  true },
                { "text", FilterText },
                { "type", FilterTypeIndex >= 0 ? new List<MediaTypeBasicDTO>(){ MediaTypes[FilterTypeIndex] }: null }
            };

            // Returns to the previous page and hands these parameters to it.
            await _navigationService.GoBackAsync(navigationParams);
        }
    }//class 
}
