/*
 * Builds one reusable PropertyChangedEventArgs for each of a long, mostly alphabetical list of
 * property names, and stores each as an internal static readonly field. Code that raises
 * PropertyChanged can pass one of these shared instances instead of building new event arguments
 * on every change, so a notification that fires often allocates nothing new. Each field's string
 * is the text listeners read from PropertyName, and in every field here it is spelled exactly like
 * the field's own identifier. There are no methods and no mutable state: the runtime's static
 * field initialization creates every instance once, before the fields are first read, and after
 * that they are only handed out.
 */
namespace LMS.App
{
    #region Usings

    using System.ComponentModel;

    #endregion

    /// <summary>
    /// A static class with no access modifier, so it is internal to the assembly and can never be
    /// instantiated or inherited. Its fields are read directly, as
    /// PropertyChangedEventArgsExtender.Name, and it declares no extension methods. Each field is
    /// assigned once by its initializer and the readonly modifier stops any later reassignment, so
    /// a given name always yields the same object reference for the life of the process.
    /// </summary>
    static class PropertyChangedEventArgsExtender
    {
        /// <summary>
        /// The only name that starts with an underscore, and the underscore is part of the string
        /// as well. A listener reacts to this notification only if it compares against
        /// "_currentItemOffset" with the underscore and the same casing. A property named
        /// CurrentItemOffset or currentItemOffset would not match this text.
        /// </summary>
        internal static readonly PropertyChangedEventArgs _currentItemOffset = new PropertyChangedEventArgs("_currentItemOffset");
        /// <summary>
        /// Many names below end in Command. To the event they are ordinary property names: raising
        /// this args tells a listener that the property named AcceptCommand now holds a different
        /// value, so a binding reads it again. Nothing is executed by raising the event.
        /// </summary>
        internal static readonly PropertyChangedEventArgs AcceptCommand = new PropertyChangedEventArgs("AcceptCommand");
        /// <summary>
        /// AccessCount, AccessDownloadManagerCommand, AccessTime, AccessToken and AccessTokenData
        /// share a prefix but are independent notifications. Raising AccessToken does not notify
        /// AccessTokenData, because listeners match the whole name and do not match prefixes. A
        /// class whose AccessTokenData is derived from AccessToken has to raise both args itself.
        /// </summary>
        internal static readonly PropertyChangedEventArgs AccessCount = new PropertyChangedEventArgs("AccessCount");
        internal static readonly PropertyChangedEventArgs AccessDownloadManagerCommand = new PropertyChangedEventArgs("AccessDownloadManagerCommand");
        internal static readonly PropertyChangedEventArgs AccessTime = new PropertyChangedEventArgs("AccessTime");
        /// <summary>
        /// PropertyChangedEventArgs exposes PropertyName as read-only and holds nothing else, so
        /// this one instance can be passed to any number of raisers and handlers, one after another
        /// or at the same time, without one use changing what another sees.
        /// </summary>
        internal static readonly PropertyChangedEventArgs AccessToken = new PropertyChangedEventArgs("AccessToken");
        internal static readonly PropertyChangedEventArgs AccessTokenData = new PropertyChangedEventArgs("AccessTokenData");
        /// <summary>
        /// Action is also the name of a common delegate type, but here it is only the text
        /// "Action". A listener that compares PropertyName with "Action" reacts to it, whatever
        /// type the property with that name has.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Action = new PropertyChangedEventArgs("Action");
        internal static readonly PropertyChangedEventArgs AddNewPlatformCommand = new PropertyChangedEventArgs("AddNewPlatformCommand");
        internal static readonly PropertyChangedEventArgs Address = new PropertyChangedEventArgs("Address");
        internal static readonly PropertyChangedEventArgs Alias = new PropertyChangedEventArgs("Alias");
        /// <summary>
        /// AllCategories, AllMedias, AllTrainings and AllTrainingsTotalCount are four separate
        /// names. If a count changes whenever its list changes, the count's args has to be raised
        /// next to the list's args. For example, adding a training raises AllTrainings and then
        /// AllTrainingsTotalCount, and each raise reaches only the listeners watching that exact
        /// name.
        /// </summary>
        internal static readonly PropertyChangedEventArgs AllCategories = new PropertyChangedEventArgs("AllCategories");
        internal static readonly PropertyChangedEventArgs AllMedias = new PropertyChangedEventArgs("AllMedias");
        internal static readonly PropertyChangedEventArgs AllowDownload = new PropertyChangedEventArgs("AllowDownload");
        internal static readonly PropertyChangedEventArgs AllTrainings = new PropertyChangedEventArgs("AllTrainings");
        /// <summary>
        /// Derived totals such as AllTrainingsTotalCount get no automatic notification from the
        /// event system. They refresh in the UI only when their own args is raised.
        /// </summary>
        internal static readonly PropertyChangedEventArgs AllTrainingsTotalCount = new PropertyChangedEventArgs("AllTrainingsTotalCount");
        internal static readonly PropertyChangedEventArgs Approved = new PropertyChangedEventArgs("Approved");
        internal static readonly PropertyChangedEventArgs AppVersion = new PropertyChangedEventArgs("AppVersion");
        /// <summary>
        /// AudioVideoPlayerProgressChanged and AudioVideoPlayerStateChanged end in Changed, but
        /// they are still just names passed in PropertyName. They are not separate events, so a
        /// handler receives them through the same PropertyChanged subscription as every other field
        /// here.
        /// </summary>
        internal static readonly PropertyChangedEventArgs AudioVideoPlayerProgressChanged = new PropertyChangedEventArgs("AudioVideoPlayerProgressChanged");
        internal static readonly PropertyChangedEventArgs AudioVideoPlayerStateChanged = new PropertyChangedEventArgs("AudioVideoPlayerStateChanged");
        internal static readonly PropertyChangedEventArgs Author = new PropertyChangedEventArgs("Author");
        internal static readonly PropertyChangedEventArgs Avatar = new PropertyChangedEventArgs("Avatar");
        /// <summary>
        /// The string is spelled exactly as the identifier, AvavailabilityText. Any property it
        /// notifies, and any binding path that listens for it, must use this same spelling for the
        /// names to match.
        /// </summary>
        internal static readonly PropertyChangedEventArgs AvavailabilityText = new PropertyChangedEventArgs("AvavailabilityText");
        internal static readonly PropertyChangedEventArgs BackButtonCommand = new PropertyChangedEventArgs("BackButtonCommand");
        internal static readonly PropertyChangedEventArgs Badge = new PropertyChangedEventArgs("Badge");
        internal static readonly PropertyChangedEventArgs BoxBackgroundColor = new PropertyChangedEventArgs("BoxBackgroundColor");
        internal static readonly PropertyChangedEventArgs CancelButton = new PropertyChangedEventArgs("CancelButton");
        internal static readonly PropertyChangedEventArgs CancelCommand = new PropertyChangedEventArgs("CancelCommand");
        internal static readonly PropertyChangedEventArgs CancelCropImageCommand = new PropertyChangedEventArgs("CancelCropImageCommand");
        /// <summary>
        /// CanChangePlatform and CanGoBack follow the same pattern as the Has and Is names further
        /// down. When a condition changes, raising its name is what makes a bound element read the
        /// new value; reading the property without a notification does not update a view bound to
        /// it.
        /// </summary>
        internal static readonly PropertyChangedEventArgs CanChangePlatform = new PropertyChangedEventArgs("CanChangePlatform");
        internal static readonly PropertyChangedEventArgs CanGoBack = new PropertyChangedEventArgs("CanGoBack");
        /// <summary>
        /// Categories, CategoriesText and Category differ only by their endings, and they are three
        /// separate names. A handler that picks out one of them with a switch on PropertyName runs
        /// a different case for each, and it must compare exact text, since one name begins with
        /// the same letters as another.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Categories = new PropertyChangedEventArgs("Categories");
        internal static readonly PropertyChangedEventArgs CategoriesText = new PropertyChangedEventArgs("CategoriesText");
        internal static readonly PropertyChangedEventArgs Category = new PropertyChangedEventArgs("Category");
        internal static readonly PropertyChangedEventArgs ChangePasswordCommand = new PropertyChangedEventArgs("ChangePasswordCommand");
        internal static readonly PropertyChangedEventArgs ChangePlatformCommand = new PropertyChangedEventArgs("ChangePlatformCommand");
        internal static readonly PropertyChangedEventArgs ChildCategories = new PropertyChangedEventArgs("ChildCategories");
        /// <summary>
        /// Class, ClassId, ClassName and ClassroomUrl are each compared as whole strings. If
        /// ClassName is computed from Class, replacing Class means raising both args, or a view
        /// bound to ClassName keeps showing the old text.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Class = new PropertyChangedEventArgs("Class");
        internal static readonly PropertyChangedEventArgs ClassId = new PropertyChangedEventArgs("ClassId");
        internal static readonly PropertyChangedEventArgs ClassName = new PropertyChangedEventArgs("ClassName");
        internal static readonly PropertyChangedEventArgs ClassroomUrl = new PropertyChangedEventArgs("ClassroomUrl");
        /// <summary>
        /// Four clear-filter names follow, each for its own property: categories, a general filter,
        /// filter text and filter type. None of them stands for the others, so raising
        /// ClearFilterCommand leaves a binding on ClearFilterTextCommand untouched.
        /// </summary>
        internal static readonly PropertyChangedEventArgs ClearCategoriesFilterCommand = new PropertyChangedEventArgs("ClearCategoriesFilterCommand");
        internal static readonly PropertyChangedEventArgs ClearFilterCommand = new PropertyChangedEventArgs("ClearFilterCommand");
        internal static readonly PropertyChangedEventArgs ClearFilterTextCommand = new PropertyChangedEventArgs("ClearFilterTextCommand");
        internal static readonly PropertyChangedEventArgs ClearFilterTypeCommand = new PropertyChangedEventArgs("ClearFilterTypeCommand");
        internal static readonly PropertyChangedEventArgs ClearSearchNotificationCommand = new PropertyChangedEventArgs("ClearSearchNotificationCommand");
        internal static readonly PropertyChangedEventArgs ClearSettingsCommand = new PropertyChangedEventArgs("ClearSettingsCommand");
        internal static readonly PropertyChangedEventArgs CloseDialogCommand = new PropertyChangedEventArgs("CloseDialogCommand");
        internal static readonly PropertyChangedEventArgs CloseModalCommand = new PropertyChangedEventArgs("CloseModalCommand");
        /// <summary>
        /// Command and CommandParameter are generic names that many kinds of objects may expose.
        /// One shared args serves every class that raises it, because the args carries only the
        /// name and nothing about the sender. The sender argument of the event identifies which
        /// object changed.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Command = new PropertyChangedEventArgs("Command");
        internal static readonly PropertyChangedEventArgs CommandParameter = new PropertyChangedEventArgs("CommandParameter");
        internal static readonly PropertyChangedEventArgs CommentId = new PropertyChangedEventArgs("CommentId");
        /// <summary>
        /// Comments, CommentsActive, CommentsCount and CommentsLikesActive are notified one at a
        /// time. Loading a new page of comments, for example, would need Comments raised for the
        /// list, plus CommentsCount if a count is bound alongside it.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Comments = new PropertyChangedEventArgs("Comments");
        internal static readonly PropertyChangedEventArgs CommentsActive = new PropertyChangedEventArgs("CommentsActive");
        internal static readonly PropertyChangedEventArgs CommentsCount = new PropertyChangedEventArgs("CommentsCount");
        internal static readonly PropertyChangedEventArgs CommentsLikesActive = new PropertyChangedEventArgs("CommentsLikesActive");
        internal static readonly PropertyChangedEventArgs CompleteItemCommand = new PropertyChangedEventArgs("CompleteItemCommand");
        internal static readonly PropertyChangedEventArgs Concluded = new PropertyChangedEventArgs("Concluded");
        internal static readonly PropertyChangedEventArgs ConfirmButton = new PropertyChangedEventArgs("ConfirmButton");
        internal static readonly PropertyChangedEventArgs ContentPath = new PropertyChangedEventArgs("ContentPath");
        internal static readonly PropertyChangedEventArgs ContentSizeChangedCommand = new PropertyChangedEventArgs("ContentSizeChangedCommand");
        internal static readonly PropertyChangedEventArgs ContentType = new PropertyChangedEventArgs("ContentType");
        internal static readonly PropertyChangedEventArgs ContextClass = new PropertyChangedEventArgs("ContextClass");
        /// <summary>
        /// Count is the plain text "Count". A collection type that raises its own count
        /// notification can use this same args, since a listener matches only the text and ignores
        /// which object built the instance.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Count = new PropertyChangedEventArgs("Count");
        internal static readonly PropertyChangedEventArgs Course = new PropertyChangedEventArgs("Course");
        internal static readonly PropertyChangedEventArgs CoursePrerequisites = new PropertyChangedEventArgs("CoursePrerequisites");
        internal static readonly PropertyChangedEventArgs CreateCommentCommand = new PropertyChangedEventArgs("CreateCommentCommand");
        internal static readonly PropertyChangedEventArgs CreatedOn = new PropertyChangedEventArgs("CreatedOn");
        /// <summary>
        /// CropHeight and CropWidth are independent names. Resizing a crop area in both directions
        /// means raising both args, one per dimension, because a listener that sees one does not
        /// learn that the other changed too.
        /// </summary>
        internal static readonly PropertyChangedEventArgs CropHeight = new PropertyChangedEventArgs("CropHeight");
        internal static readonly PropertyChangedEventArgs CropImageCommand = new PropertyChangedEventArgs("CropImageCommand");
        internal static readonly PropertyChangedEventArgs CropWidth = new PropertyChangedEventArgs("CropWidth");
        internal static readonly PropertyChangedEventArgs CurrentCategory = new PropertyChangedEventArgs("CurrentCategory");
        internal static readonly PropertyChangedEventArgs CurrentPassword = new PropertyChangedEventArgs("CurrentPassword");
        internal static readonly PropertyChangedEventArgs CurrentPosition = new PropertyChangedEventArgs("CurrentPosition");
        internal static readonly PropertyChangedEventArgs CurrentUserLiked = new PropertyChangedEventArgs("CurrentUserLiked");
        /// <summary>
        /// Data, like the other one-word names here, can be reused by any class that has a property
        /// with that name. This one static instance serves all of those raisers across the app.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Data = new PropertyChangedEventArgs("Data");
        /// <summary>
        /// The delete names (DeleteAllMediasCommand, DeleteInscriptionCommand, DeleteMediaCommand,
        /// DeleteNotificationCommand, DeletePlatformCommand) sit next to Deleted in alphabetical
        /// order. They are unrelated as notifications, and raising Deleted notifies none of the
        /// command names.
        /// </summary>
        internal static readonly PropertyChangedEventArgs DeleteAllMediasCommand = new PropertyChangedEventArgs("DeleteAllMediasCommand");
        internal static readonly PropertyChangedEventArgs Deleted = new PropertyChangedEventArgs("Deleted");
        internal static readonly PropertyChangedEventArgs DeleteInscriptionCommand = new PropertyChangedEventArgs("DeleteInscriptionCommand");
        internal static readonly PropertyChangedEventArgs DeleteMediaCommand = new PropertyChangedEventArgs("DeleteMediaCommand");
        internal static readonly PropertyChangedEventArgs DeleteNotificationCommand = new PropertyChangedEventArgs("DeleteNotificationCommand");
        internal static readonly PropertyChangedEventArgs DeletePlatformCommand = new PropertyChangedEventArgs("DeletePlatformCommand");
        internal static readonly PropertyChangedEventArgs Description = new PropertyChangedEventArgs("Description");
        internal static readonly PropertyChangedEventArgs DescriptionLabel = new PropertyChangedEventArgs("DescriptionLabel");
        internal static readonly PropertyChangedEventArgs DigitalMediaAttr = new PropertyChangedEventArgs("DigitalMediaAttr");
        internal static readonly PropertyChangedEventArgs DontOpenModalAnymoreCheck = new PropertyChangedEventArgs("DontOpenModalAnymoreCheck");
        internal static readonly PropertyChangedEventArgs DownloadCommand = new PropertyChangedEventArgs("DownloadCommand");
        /// <summary>
        /// DownloadingMediasProgress changes may be raised very often while a value keeps moving.
        /// Reusing this one instance means each raise passes an existing object instead of building
        /// a new one.
        /// </summary>
        internal static readonly PropertyChangedEventArgs DownloadingMediasProgress = new PropertyChangedEventArgs("DownloadingMediasProgress");
        internal static readonly PropertyChangedEventArgs DownloadOnlyUsingWifi = new PropertyChangedEventArgs("DownloadOnlyUsingWifi");
        internal static readonly PropertyChangedEventArgs DownloadUrl = new PropertyChangedEventArgs("DownloadUrl");
        internal static readonly PropertyChangedEventArgs EnablePasswordChange = new PropertyChangedEventArgs("EnablePasswordChange");
        internal static readonly PropertyChangedEventArgs EnterCodeManuallyCommand = new PropertyChangedEventArgs("EnterCodeManuallyCommand");
        internal static readonly PropertyChangedEventArgs ErrorViewGoBackCommand = new PropertyChangedEventArgs("ErrorViewGoBackCommand");
        internal static readonly PropertyChangedEventArgs ErrorViewTryAgainCommand = new PropertyChangedEventArgs("ErrorViewTryAgainCommand");
        /// <summary>
        /// Filter and the names starting with Filter are each matched as whole words. Raising
        /// Filter does not notify FilterText, FilterType or FilterTypeIndex. Where an index and a
        /// type stay in step, changing one value means raising both names, or the view bound to the
        /// other stays behind.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Filter = new PropertyChangedEventArgs("Filter");
        internal static readonly PropertyChangedEventArgs FilterButtonCommand = new PropertyChangedEventArgs("FilterButtonCommand");
        internal static readonly PropertyChangedEventArgs FilterCategory = new PropertyChangedEventArgs("FilterCategory");
        internal static readonly PropertyChangedEventArgs FilterCategoryText = new PropertyChangedEventArgs("FilterCategoryText");
        internal static readonly PropertyChangedEventArgs FilteredCategories = new PropertyChangedEventArgs("FilteredCategories");
        internal static readonly PropertyChangedEventArgs FilterProgressStatus = new PropertyChangedEventArgs("FilterProgressStatus");
        internal static readonly PropertyChangedEventArgs FilterStatus = new PropertyChangedEventArgs("FilterStatus");
        internal static readonly PropertyChangedEventArgs FilterText = new PropertyChangedEventArgs("FilterText");
        internal static readonly PropertyChangedEventArgs FilterType = new PropertyChangedEventArgs("FilterType");
        /// <summary>
        /// FilterTypeIndex and FilterType are separate strings. A picker bound to the index and a
        /// label bound to the type each refresh only when their own args is raised.
        /// </summary>
        internal static readonly PropertyChangedEventArgs FilterTypeIndex = new PropertyChangedEventArgs("FilterTypeIndex");
        /// <summary>
        /// FinalDate, FinishedOn and FinishedOnStatusTopic form another set of names that look
        /// related but are notified separately. Each dependent display needs its own raise with its
        /// own args.
        /// </summary>
        internal static readonly PropertyChangedEventArgs FinalDate = new PropertyChangedEventArgs("FinalDate");
        internal static readonly PropertyChangedEventArgs FinishCommand = new PropertyChangedEventArgs("FinishCommand");
        internal static readonly PropertyChangedEventArgs FinishCropImageCommand = new PropertyChangedEventArgs("FinishCropImageCommand");
        internal static readonly PropertyChangedEventArgs FinishedOn = new PropertyChangedEventArgs("FinishedOn");
        internal static readonly PropertyChangedEventArgs FinishedOnStatusTopic = new PropertyChangedEventArgs("FinishedOnStatusTopic");
        internal static readonly PropertyChangedEventArgs FinishPageCommand = new PropertyChangedEventArgs("FinishPageCommand");
        internal static readonly PropertyChangedEventArgs FloatingActionButtons = new PropertyChangedEventArgs("FloatingActionButtons");
        internal static readonly PropertyChangedEventArgs Genre = new PropertyChangedEventArgs("Genre");
        /// <summary>
        /// The get-more names (GetMoreButtonCommand, GetMoreCommand, GetMoreContentCommand,
        /// GetMoreNotificationsCommand, GetMoreScrollProgress) all differ after the shared prefix.
        /// A handler has to compare the whole string to tell them apart.
        /// </summary>
        internal static readonly PropertyChangedEventArgs GetCommentsCommand = new PropertyChangedEventArgs("GetCommentsCommand");
        internal static readonly PropertyChangedEventArgs GetMoreButtonCommand = new PropertyChangedEventArgs("GetMoreButtonCommand");
        internal static readonly PropertyChangedEventArgs GetMoreCommand = new PropertyChangedEventArgs("GetMoreCommand");
        internal static readonly PropertyChangedEventArgs GetMoreContentCommand = new PropertyChangedEventArgs("GetMoreContentCommand");
        internal static readonly PropertyChangedEventArgs GetMoreNotificationsCommand = new PropertyChangedEventArgs("GetMoreNotificationsCommand");
        internal static readonly PropertyChangedEventArgs GetMoreScrollProgress = new PropertyChangedEventArgs("GetMoreScrollProgress");
        /// <summary>
        /// GetNextItemsCommand and GetPreviousItemsCommand pair with HasNextItems and
        /// HasPreviousItems further down. Those are four distinct names, and each is raised for its
        /// own property.
        /// </summary>
        internal static readonly PropertyChangedEventArgs GetNextItemsCommand = new PropertyChangedEventArgs("GetNextItemsCommand");
        internal static readonly PropertyChangedEventArgs GetPreviousItemsCommand = new PropertyChangedEventArgs("GetPreviousItemsCommand");
        internal static readonly PropertyChangedEventArgs GoBackTrailItemCommand = new PropertyChangedEventArgs("GoBackTrailItemCommand");
        internal static readonly PropertyChangedEventArgs GoNextTrailItemCommand = new PropertyChangedEventArgs("GoNextTrailItemCommand");
        internal static readonly PropertyChangedEventArgs GradientColors = new PropertyChangedEventArgs("GradientColors");
        /// <summary>
        /// The Has names mark yes-or-no properties, and they change only as far as the UI knows
        /// when their args is raised. For example, a list that goes from zero items to one affects
        /// HasNoItems; bindings on that flag see the change only after HasNoItems itself is raised,
        /// whatever the list's own name raise does.
        /// </summary>
        internal static readonly PropertyChangedEventArgs HasCategories = new PropertyChangedEventArgs("HasCategories");
        internal static readonly PropertyChangedEventArgs HasChild = new PropertyChangedEventArgs("HasChild");
        internal static readonly PropertyChangedEventArgs HasChildCategories = new PropertyChangedEventArgs("HasChildCategories");
        internal static readonly PropertyChangedEventArgs HasComments = new PropertyChangedEventArgs("HasComments");
        internal static readonly PropertyChangedEventArgs HasError = new PropertyChangedEventArgs("HasError");
        internal static readonly PropertyChangedEventArgs HasGetMoreButton = new PropertyChangedEventArgs("HasGetMoreButton");
        internal static readonly PropertyChangedEventArgs HasImage = new PropertyChangedEventArgs("HasImage");
        internal static readonly PropertyChangedEventArgs HasMap = new PropertyChangedEventArgs("HasMap");
        internal static readonly PropertyChangedEventArgs HasMedias = new PropertyChangedEventArgs("HasMedias");
        internal static readonly PropertyChangedEventArgs HasMenuButton = new PropertyChangedEventArgs("HasMenuButton");
        internal static readonly PropertyChangedEventArgs HasMoreComments = new PropertyChangedEventArgs("HasMoreComments");
        /// <summary>
        /// HasMoreItems, HasMoreComments and HasMoreNotifications are three names. If several of
        /// these flags change at once, each one needs its own raise; one notification does not
        /// cover a group of names.
        /// </summary>
        internal static readonly PropertyChangedEventArgs HasMoreItems = new PropertyChangedEventArgs("HasMoreItems");
        internal static readonly PropertyChangedEventArgs HasMoreNotifications = new PropertyChangedEventArgs("HasMoreNotifications");
        internal static readonly PropertyChangedEventArgs HasNextItems = new PropertyChangedEventArgs("HasNextItems");
        internal static readonly PropertyChangedEventArgs HasNoItems = new PropertyChangedEventArgs("HasNoItems");
        internal static readonly PropertyChangedEventArgs HasNoNotifications = new PropertyChangedEventArgs("HasNoNotifications");
        internal static readonly PropertyChangedEventArgs HasOthersResources = new PropertyChangedEventArgs("HasOthersResources");
        internal static readonly PropertyChangedEventArgs HasPendingPrerequisites = new PropertyChangedEventArgs("HasPendingPrerequisites");
        internal static readonly PropertyChangedEventArgs HasPlayButton = new PropertyChangedEventArgs("HasPlayButton");
        internal static readonly PropertyChangedEventArgs HasPreviousItems = new PropertyChangedEventArgs("HasPreviousItems");
        internal static readonly PropertyChangedEventArgs HasSingleMenuItem = new PropertyChangedEventArgs("HasSingleMenuItem");
        internal static readonly PropertyChangedEventArgs HasText = new PropertyChangedEventArgs("HasText");
        internal static readonly PropertyChangedEventArgs HasTopics = new PropertyChangedEventArgs("HasTopics");
        internal static readonly PropertyChangedEventArgs HeaderActionCommand = new PropertyChangedEventArgs("HeaderActionCommand");
        internal static readonly PropertyChangedEventArgs HighlightedMedias = new PropertyChangedEventArgs("HighlightedMedias");
        /// <summary>
        /// HtmlText, like every string here, is plain text with no special meaning to the event.
        /// The notification says only which property changed, not what kind of content it holds.
        /// </summary>
        internal static readonly PropertyChangedEventArgs HtmlText = new PropertyChangedEventArgs("HtmlText");
        internal static readonly PropertyChangedEventArgs Icon = new PropertyChangedEventArgs("Icon");
        /// <summary>
        /// Id and Identifier are separate names. Identifier and IdentifierText are separate too, so
        /// a formatted text built from an identifier refreshes only when IdentifierText is raised.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Id = new PropertyChangedEventArgs("Id");
        internal static readonly PropertyChangedEventArgs Identifier = new PropertyChangedEventArgs("Identifier");
        internal static readonly PropertyChangedEventArgs IdentifierText = new PropertyChangedEventArgs("IdentifierText");
        internal static readonly PropertyChangedEventArgs IgnoreConnectionChanges = new PropertyChangedEventArgs("IgnoreConnectionChanges");
        /// <summary>
        /// Image, ImagePath, ImageToCrop and ImageUrl are four notifications. Changing a path or
        /// address from which an image is built does not notify Image unless Image's args is raised
        /// as well.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Image = new PropertyChangedEventArgs("Image");
        internal static readonly PropertyChangedEventArgs ImagePath = new PropertyChangedEventArgs("ImagePath");
        internal static readonly PropertyChangedEventArgs ImageToCrop = new PropertyChangedEventArgs("ImageToCrop");
        internal static readonly PropertyChangedEventArgs ImageUrl = new PropertyChangedEventArgs("ImageUrl");
        /// <summary>
        /// Index is a generic name that any class with an Index property can raise through this
        /// same shared instance.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Index = new PropertyChangedEventArgs("Index");
        internal static readonly PropertyChangedEventArgs InformalItemType = new PropertyChangedEventArgs("InformalItemType");
        internal static readonly PropertyChangedEventArgs InitialDate = new PropertyChangedEventArgs("InitialDate");
        /// <summary>
        /// Initialized and InitializePageCommand differ only in their endings and are matched as
        /// whole strings, so neither one triggers the other's listeners.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Initialized = new PropertyChangedEventArgs("Initialized");
        internal static readonly PropertyChangedEventArgs InitializePageCommand = new PropertyChangedEventArgs("InitializePageCommand");
        internal static readonly PropertyChangedEventArgs InputText = new PropertyChangedEventArgs("InputText");
        internal static readonly PropertyChangedEventArgs Instructions = new PropertyChangedEventArgs("Instructions");
        /// <summary>
        /// The Is names run from IsAccessible to IsWebViewNavigating. A name that contains another,
        /// such as IsDownloading inside IsDownloadingMedias or IsDownloadingOrDownloaded, is still
        /// its own notification. Raising IsDownloading leaves the combined
        /// IsDownloadingOrDownloaded unrefreshed unless that args is raised too.
        /// </summary>
        internal static readonly PropertyChangedEventArgs IsAccessible = new PropertyChangedEventArgs("IsAccessible");
        internal static readonly PropertyChangedEventArgs IsAccessibleOffline = new PropertyChangedEventArgs("IsAccessibleOffline");
        internal static readonly PropertyChangedEventArgs IsAllPrerequisitesDone = new PropertyChangedEventArgs("IsAllPrerequisitesDone");
        /// <summary>
        /// IsBusy is the plain text "IsBusy". Raising it more than once in a row is harmless to
        /// this class, because the args object is reused unchanged each time; whether listeners do
        /// extra work on repeats depends on those listeners.
        /// </summary>
        internal static readonly PropertyChangedEventArgs IsBusy = new PropertyChangedEventArgs("IsBusy");
        internal static readonly PropertyChangedEventArgs IsCompleted = new PropertyChangedEventArgs("IsCompleted");
        internal static readonly PropertyChangedEventArgs IsConnected = new PropertyChangedEventArgs("IsConnected");
        internal static readonly PropertyChangedEventArgs IsDownloaded = new PropertyChangedEventArgs("IsDownloaded");
        internal static readonly PropertyChangedEventArgs IsDownloading = new PropertyChangedEventArgs("IsDownloading");
        internal static readonly PropertyChangedEventArgs IsDownloadingMedias = new PropertyChangedEventArgs("IsDownloadingMedias");
        /// <summary>
        /// IsDownloadingOrDownloaded names a property whose value can change when either of two
        /// others changes. Code that updates IsDownloading or IsDownloaded has to raise this args
        /// as well, or bindings on the combined name stay stale.
        /// </summary>
        internal static readonly PropertyChangedEventArgs IsDownloadingOrDownloaded = new PropertyChangedEventArgs("IsDownloadingOrDownloaded");
        internal static readonly PropertyChangedEventArgs IsFiltering = new PropertyChangedEventArgs("IsFiltering");
        internal static readonly PropertyChangedEventArgs IsFilteringCategories = new PropertyChangedEventArgs("IsFilteringCategories");
        internal static readonly PropertyChangedEventArgs IsFirst = new PropertyChangedEventArgs("IsFirst");
        internal static readonly PropertyChangedEventArgs IsLast = new PropertyChangedEventArgs("IsLast");
        internal static readonly PropertyChangedEventArgs IsLogged = new PropertyChangedEventArgs("IsLogged");
        internal static readonly PropertyChangedEventArgs IsMandatory = new PropertyChangedEventArgs("IsMandatory");
        internal static readonly PropertyChangedEventArgs IsMediaCreationActive = new PropertyChangedEventArgs("IsMediaCreationActive");
        internal static readonly PropertyChangedEventArgs IsOpened = new PropertyChangedEventArgs("IsOpened");
        internal static readonly PropertyChangedEventArgs IsOthersResourcesOpened = new PropertyChangedEventArgs("IsOthersResourcesOpened");
        internal static readonly PropertyChangedEventArgs IsPasswordCharactersHidden = new PropertyChangedEventArgs("IsPasswordCharactersHidden");
        /// <summary>
        /// IsPortraitMode, like every field, is initialized once and never replaced. Orientation
        /// changes reuse the same object on every raise instead of building a new one.
        /// </summary>
        internal static readonly PropertyChangedEventArgs IsPortraitMode = new PropertyChangedEventArgs("IsPortraitMode");
        internal static readonly PropertyChangedEventArgs IsPrerequisiteDone = new PropertyChangedEventArgs("IsPrerequisiteDone");
        internal static readonly PropertyChangedEventArgs IsPresented = new PropertyChangedEventArgs("IsPresented");
        internal static readonly PropertyChangedEventArgs IsRequestingMoreItems = new PropertyChangedEventArgs("IsRequestingMoreItems");
        internal static readonly PropertyChangedEventArgs IsSelected = new PropertyChangedEventArgs("IsSelected");
        internal static readonly PropertyChangedEventArgs IsViewingAllMedias = new PropertyChangedEventArgs("IsViewingAllMedias");
        internal static readonly PropertyChangedEventArgs IsViewingCategories = new PropertyChangedEventArgs("IsViewingCategories");
        internal static readonly PropertyChangedEventArgs IsViewingHighlightedMedias = new PropertyChangedEventArgs("IsViewingHighlightedMedias");
        internal static readonly PropertyChangedEventArgs IsVPP = new PropertyChangedEventArgs("IsVPP");
        internal static readonly PropertyChangedEventArgs IsWaitingQueue = new PropertyChangedEventArgs("IsWaitingQueue");
        internal static readonly PropertyChangedEventArgs IsWebViewNavigating = new PropertyChangedEventArgs("IsWebViewNavigating");
        /// <summary>
        /// Item is the plain text "Item" with no brackets. Listeners that compare text match it
        /// only against that exact spelling.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Item = new PropertyChangedEventArgs("Item");
        internal static readonly PropertyChangedEventArgs ItemId = new PropertyChangedEventArgs("ItemId");
        internal static readonly PropertyChangedEventArgs ItemPage = new PropertyChangedEventArgs("ItemPage");
        /// <summary>
        /// Items, ItemsSource, ItemsStatusCounter and ItemsTotalCount are separate names. Replacing
        /// a list and updating its count and counters requires raising each args that has a
        /// binding.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Items = new PropertyChangedEventArgs("Items");
        internal static readonly PropertyChangedEventArgs ItemsSource = new PropertyChangedEventArgs("ItemsSource");
        internal static readonly PropertyChangedEventArgs ItemsStatusCounter = new PropertyChangedEventArgs("ItemsStatusCounter");
        internal static readonly PropertyChangedEventArgs ItemsTotalCount = new PropertyChangedEventArgs("ItemsTotalCount");
        internal static readonly PropertyChangedEventArgs ItemTappedCommand = new PropertyChangedEventArgs("ItemTappedCommand");
        /// <summary>
        /// KeepOfflineCommand and KeepOnlineCommand are a pair of distinct names. Changing one
        /// property does not notify the other.
        /// </summary>
        internal static readonly PropertyChangedEventArgs KeepOfflineCommand = new PropertyChangedEventArgs("KeepOfflineCommand");
        internal static readonly PropertyChangedEventArgs KeepOnlineCommand = new PropertyChangedEventArgs("KeepOnlineCommand");
        /// <summary>
        /// Keyboard ends the unbroken run of names from A through K. From here on, blank lines
        /// separate most initial letters, but that spacing has no effect on the fields or their
        /// initialization.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Keyboard = new PropertyChangedEventArgs("Keyboard");

        /// <summary>
        /// The L block. LastAccess and LastLogin are independent notifications, even where both
        /// values are set in the same step, so each needs its own raise.
        /// </summary>
        internal static readonly PropertyChangedEventArgs LastAccess = new PropertyChangedEventArgs("LastAccess");
        internal static readonly PropertyChangedEventArgs LastLogin = new PropertyChangedEventArgs("LastLogin");
        /// <summary>
        /// LegacyId and UserSystemLegacyId further down are different strings, and raising one does
        /// not notify listeners of the other.
        /// </summary>
        internal static readonly PropertyChangedEventArgs LegacyId = new PropertyChangedEventArgs("LegacyId");
        internal static readonly PropertyChangedEventArgs LikeCommentCommand = new PropertyChangedEventArgs("LikeCommentCommand");
        internal static readonly PropertyChangedEventArgs LikesCount = new PropertyChangedEventArgs("LikesCount");
        internal static readonly PropertyChangedEventArgs Link = new PropertyChangedEventArgs("Link");
        /// <summary>
        /// LmsEnterpriseId keeps its mixed casing in the string exactly as in the identifier.
        /// Listeners must use that casing, because a name with different letter case is different
        /// text.
        /// </summary>
        internal static readonly PropertyChangedEventArgs LmsEnterpriseId = new PropertyChangedEventArgs("LmsEnterpriseId");
        internal static readonly PropertyChangedEventArgs Login = new PropertyChangedEventArgs("Login");
        /// <summary>
        /// Login and LoginFieldType are separate names. Switching the field type and clearing the
        /// entered login would take both raises.
        /// </summary>
        internal static readonly PropertyChangedEventArgs LoginFieldType = new PropertyChangedEventArgs("LoginFieldType");
        internal static readonly PropertyChangedEventArgs LogoUrl = new PropertyChangedEventArgs("LogoUrl");
        internal static readonly PropertyChangedEventArgs LogoutCommand = new PropertyChangedEventArgs("LogoutCommand");

        /// <summary>
        /// The M block. MainColor, MainDarkerColor and MainLighterColor are three notifications. If
        /// the darker and lighter shades are computed from MainColor, setting MainColor means
        /// raising all three args so every bound color refreshes.
        /// </summary>
        internal static readonly PropertyChangedEventArgs MainColor = new PropertyChangedEventArgs("MainColor");
        internal static readonly PropertyChangedEventArgs MainDarkerColor = new PropertyChangedEventArgs("MainDarkerColor");
        internal static readonly PropertyChangedEventArgs MainLighterColor = new PropertyChangedEventArgs("MainLighterColor");
        /// <summary>
        /// Media, MediaId, MediaPath, Medias, MediaTypeId and MediaTypes differ by endings,
        /// including a single trailing s. Media and Medias are different strings, and a handler
        /// switching on PropertyName has a separate case for each.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Media = new PropertyChangedEventArgs("Media");
        internal static readonly PropertyChangedEventArgs MediaId = new PropertyChangedEventArgs("MediaId");
        internal static readonly PropertyChangedEventArgs MediaPath = new PropertyChangedEventArgs("MediaPath");
        internal static readonly PropertyChangedEventArgs Medias = new PropertyChangedEventArgs("Medias");
        internal static readonly PropertyChangedEventArgs MediaTypeId = new PropertyChangedEventArgs("MediaTypeId");
        internal static readonly PropertyChangedEventArgs MediaTypes = new PropertyChangedEventArgs("MediaTypes");
        /// <summary>
        /// MediaViewPageMenuButtons, MenuButtons and MenuItems are three list names, each notified
        /// separately. Replacing one collection does not refresh views bound to the others.
        /// </summary>
        internal static readonly PropertyChangedEventArgs MediaViewPageMenuButtons = new PropertyChangedEventArgs("MediaViewPageMenuButtons");
        internal static readonly PropertyChangedEventArgs MenuButtonCommand = new PropertyChangedEventArgs("MenuButtonCommand");
        internal static readonly PropertyChangedEventArgs MenuButtons = new PropertyChangedEventArgs("MenuButtons");
        internal static readonly PropertyChangedEventArgs MenuItems = new PropertyChangedEventArgs("MenuItems");
        internal static readonly PropertyChangedEventArgs Message = new PropertyChangedEventArgs("Message");
        /// <summary>
        /// MinInputChars is one name like any other. The event carries only the name, never the new
        /// value, so listeners read the property after they receive it.
        /// </summary>
        internal static readonly PropertyChangedEventArgs MinInputChars = new PropertyChangedEventArgs("MinInputChars");

        /// <summary>
        /// The N block. NewPassword and NewPasswordConfirmation are separate names, so a check that
        /// compares them and is bound to the UI updates only when its own name is raised after
        /// either field changes.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Name = new PropertyChangedEventArgs("Name");
        internal static readonly PropertyChangedEventArgs NavigateToTrailCommand = new PropertyChangedEventArgs("NavigateToTrailCommand");
        internal static readonly PropertyChangedEventArgs NavigateToUserProfilePageCommand = new PropertyChangedEventArgs("NavigateToUserProfilePageCommand");
        internal static readonly PropertyChangedEventArgs NewPassword = new PropertyChangedEventArgs("NewPassword");
        internal static readonly PropertyChangedEventArgs NewPasswordConfirmation = new PropertyChangedEventArgs("NewPasswordConfirmation");
        internal static readonly PropertyChangedEventArgs NextStepCommand = new PropertyChangedEventArgs("NextStepCommand");
        /// <summary>
        /// Notification, NotificationId, NotificationMessage, Notifications and NotificationSentId
        /// are five distinct names. Notification and Notifications differ by one letter, and a
        /// listener must match the exact one it needs.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Notification = new PropertyChangedEventArgs("Notification");
        internal static readonly PropertyChangedEventArgs NotificationId = new PropertyChangedEventArgs("NotificationId");
        internal static readonly PropertyChangedEventArgs NotificationMessage = new PropertyChangedEventArgs("NotificationMessage");
        internal static readonly PropertyChangedEventArgs Notifications = new PropertyChangedEventArgs("Notifications");
        internal static readonly PropertyChangedEventArgs NotificationSentId = new PropertyChangedEventArgs("NotificationSentId");
        internal static readonly PropertyChangedEventArgs NotNowButtonCommand = new PropertyChangedEventArgs("NotNowButtonCommand");

        /// <summary>
        /// The O block. Offset and the earlier _currentItemOffset differ in both underscore and
        /// casing, so they are two unrelated notifications.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Offset = new PropertyChangedEventArgs("Offset");
        internal static readonly PropertyChangedEventArgs OnScanResultCommand = new PropertyChangedEventArgs("OnScanResultCommand");
        /// <summary>
        /// The Open names (OpenExternalResourcesCommand through OpenUrlCommand) are notified one by
        /// one. Raising any one of them notifies only bindings on that exact name.
        /// </summary>
        internal static readonly PropertyChangedEventArgs OpenExternalResourcesCommand = new PropertyChangedEventArgs("OpenExternalResourcesCommand");
        internal static readonly PropertyChangedEventArgs OpenFileCommand = new PropertyChangedEventArgs("OpenFileCommand");
        internal static readonly PropertyChangedEventArgs OpenNotificationCommand = new PropertyChangedEventArgs("OpenNotificationCommand");
        internal static readonly PropertyChangedEventArgs OpenPushNotificationCommand = new PropertyChangedEventArgs("OpenPushNotificationCommand");
        internal static readonly PropertyChangedEventArgs OpenStoreButtonCommand = new PropertyChangedEventArgs("OpenStoreButtonCommand");
        internal static readonly PropertyChangedEventArgs OpenTrailItemMenuCommand = new PropertyChangedEventArgs("OpenTrailItemMenuCommand");
        internal static readonly PropertyChangedEventArgs OpenTrainingCommand = new PropertyChangedEventArgs("OpenTrainingCommand");
        internal static readonly PropertyChangedEventArgs OpenTrainingCourseTopicCommand = new PropertyChangedEventArgs("OpenTrainingCourseTopicCommand");
        internal static readonly PropertyChangedEventArgs OpenTrainingTrailStepItemCommand = new PropertyChangedEventArgs("OpenTrainingTrailStepItemCommand");
        internal static readonly PropertyChangedEventArgs OpenUrlCommand = new PropertyChangedEventArgs("OpenUrlCommand");
        /// <summary>
        /// Options and Order are single-word names. Any class with properties of these names can
        /// pass these shared instances, since the args holds no reference to the sender.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Options = new PropertyChangedEventArgs("Options");
        internal static readonly PropertyChangedEventArgs Order = new PropertyChangedEventArgs("Order");
        /// <summary>
        /// OthersResources pairs by name with HasOthersResources and IsOthersResourcesOpened above.
        /// They are three separate strings, each raised for its own property.
        /// </summary>
        internal static readonly PropertyChangedEventArgs OthersResources = new PropertyChangedEventArgs("OthersResources");

        /// <summary>
        /// The P block. PageBackgroundColor and PageButtonCommand are separate page-level names,
        /// each matched as whole text.
        /// </summary>
        internal static readonly PropertyChangedEventArgs PageBackgroundColor = new PropertyChangedEventArgs("PageBackgroundColor");
        internal static readonly PropertyChangedEventArgs PageButtonCommand = new PropertyChangedEventArgs("PageButtonCommand");
        internal static readonly PropertyChangedEventArgs Passport = new PropertyChangedEventArgs("Passport");
        /// <summary>
        /// Password, PasswordChangeMessage and PasswordPolicy are distinct names, and
        /// CurrentPassword, NewPassword and NewPasswordConfirmation are separate again. None of
        /// them notifies another.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Password = new PropertyChangedEventArgs("Password");
        internal static readonly PropertyChangedEventArgs PasswordChangeMessage = new PropertyChangedEventArgs("PasswordChangeMessage");
        internal static readonly PropertyChangedEventArgs PasswordPolicy = new PropertyChangedEventArgs("PasswordPolicy");
        internal static readonly PropertyChangedEventArgs PickFileFromGalleryCommand = new PropertyChangedEventArgs("PickFileFromGalleryCommand");
        internal static readonly PropertyChangedEventArgs Placeholder = new PropertyChangedEventArgs("Placeholder");
        /// <summary>
        /// The Platform names (PlatformId, PlatformImageUrl, PlatformIsUsingSAML2Protocol,
        /// PlatformLoginCommand, Platforms, PlatformSAML2LoginUrl, PlatformUrl) keep their mixed
        /// casing, including the uppercase SAML2, in the strings exactly as in the identifiers.
        /// </summary>
        internal static readonly PropertyChangedEventArgs PlatformId = new PropertyChangedEventArgs("PlatformId");
        internal static readonly PropertyChangedEventArgs PlatformImageUrl = new PropertyChangedEventArgs("PlatformImageUrl");
        internal static readonly PropertyChangedEventArgs PlatformIsUsingSAML2Protocol = new PropertyChangedEventArgs("PlatformIsUsingSAML2Protocol");
        internal static readonly PropertyChangedEventArgs PlatformLoginCommand = new PropertyChangedEventArgs("PlatformLoginCommand");
        /// <summary>
        /// Platforms and PlatformId share a prefix but are matched as whole strings, so selecting a
        /// platform from a list does not raise Platforms.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Platforms = new PropertyChangedEventArgs("Platforms");
        internal static readonly PropertyChangedEventArgs PlatformSAML2LoginUrl = new PropertyChangedEventArgs("PlatformSAML2LoginUrl");
        internal static readonly PropertyChangedEventArgs PlatformUrl = new PropertyChangedEventArgs("PlatformUrl");
        internal static readonly PropertyChangedEventArgs PlayerUrl = new PropertyChangedEventArgs("PlayerUrl");
        /// <summary>
        /// Position and CurrentPosition are different names. A property named either one needs its
        /// own matching args.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Position = new PropertyChangedEventArgs("Position");
        internal static readonly PropertyChangedEventArgs PreInscriptionType = new PropertyChangedEventArgs("PreInscriptionType");
        /// <summary>
        /// The prerequisite names (PrerequisiteClassId, PrerequisiteClassName, PrerequisiteName,
        /// Prerequisites, PrerequisitesStates, PrerequisiteState) differ by single letters or
        /// endings. PrerequisitesStates and PrerequisiteState are two separate strings, so a
        /// listener must use the exact one for its property.
        /// </summary>
        internal static readonly PropertyChangedEventArgs PrerequisiteClassId = new PropertyChangedEventArgs("PrerequisiteClassId");
        internal static readonly PropertyChangedEventArgs PrerequisiteClassName = new PropertyChangedEventArgs("PrerequisiteClassName");
        internal static readonly PropertyChangedEventArgs PrerequisiteName = new PropertyChangedEventArgs("PrerequisiteName");
        internal static readonly PropertyChangedEventArgs Prerequisites = new PropertyChangedEventArgs("Prerequisites");
        internal static readonly PropertyChangedEventArgs PrerequisitesStates = new PropertyChangedEventArgs("PrerequisitesStates");
        internal static readonly PropertyChangedEventArgs PrerequisiteState = new PropertyChangedEventArgs("PrerequisiteState");
        /// <summary>
        /// Progress and ProgressStatus are separate notifications, and FilterProgressStatus is
        /// another distinct name, so each status display refreshes only on its own raise.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Progress = new PropertyChangedEventArgs("Progress");
        internal static readonly PropertyChangedEventArgs ProgressStatus = new PropertyChangedEventArgs("ProgressStatus");

        /// <summary>
        /// The Q block holds a single name, QRCodeScannerActive, with its uppercase letters kept
        /// exactly as in the identifier.
        /// </summary>
        internal static readonly PropertyChangedEventArgs QRCodeScannerActive = new PropertyChangedEventArgs("QRCodeScannerActive");

        /// <summary>
        /// The R block. Rating and RatingText are separate names, so a formatted rating label
        /// refreshes only when RatingText itself is raised after Rating changes.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Rating = new PropertyChangedEventArgs("Rating");
        internal static readonly PropertyChangedEventArgs RatingText = new PropertyChangedEventArgs("RatingText");
        internal static readonly PropertyChangedEventArgs ReadOn = new PropertyChangedEventArgs("ReadOn");
        internal static readonly PropertyChangedEventArgs RecordVideoCommand = new PropertyChangedEventArgs("RecordVideoCommand");
        /// <summary>
        /// ReducedText is matched as whole text and has no link to Text or HtmlText. Changing the
        /// full text does not notify its reduced form.
        /// </summary>
        internal static readonly PropertyChangedEventArgs ReducedText = new PropertyChangedEventArgs("ReducedText");
        internal static readonly PropertyChangedEventArgs RejectCommand = new PropertyChangedEventArgs("RejectCommand");
        internal static readonly PropertyChangedEventArgs Rules = new PropertyChangedEventArgs("Rules");

        /// <summary>
        /// The S block, the largest after I. SAML2WebViewNavigating and IsWebViewNavigating are two
        /// different strings, even though both end the same way.
        /// </summary>
        internal static readonly PropertyChangedEventArgs SAML2WebViewNavigating = new PropertyChangedEventArgs("SAML2WebViewNavigating");
        internal static readonly PropertyChangedEventArgs SaveAndSendMediaCommand = new PropertyChangedEventArgs("SaveAndSendMediaCommand");
        internal static readonly PropertyChangedEventArgs SaveInscriptionCommand = new PropertyChangedEventArgs("SaveInscriptionCommand");
        internal static readonly PropertyChangedEventArgs ScannerOptions = new PropertyChangedEventArgs("ScannerOptions");
        /// <summary>
        /// Score is a single-word name, shared by every raiser through this one instance.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Score = new PropertyChangedEventArgs("Score");
        /// <summary>
        /// ScrollContentSizeChangedCommand, ScrolledCommand and ScrollGetMoreCommand differ from
        /// ContentSizeChangedCommand and GetMoreCommand above only by their prefix. Because
        /// listeners match whole strings, these are separate notifications.
        /// </summary>
        internal static readonly PropertyChangedEventArgs ScrollContentSizeChangedCommand = new PropertyChangedEventArgs("ScrollContentSizeChangedCommand");
        internal static readonly PropertyChangedEventArgs ScrolledCommand = new PropertyChangedEventArgs("ScrolledCommand");
        internal static readonly PropertyChangedEventArgs ScrollGetMoreCommand = new PropertyChangedEventArgs("ScrollGetMoreCommand");
        internal static readonly PropertyChangedEventArgs SearchButtonCommand = new PropertyChangedEventArgs("SearchButtonCommand");
        internal static readonly PropertyChangedEventArgs SearchNotificationCommand = new PropertyChangedEventArgs("SearchNotificationCommand");
        internal static readonly PropertyChangedEventArgs SecondaryColor = new PropertyChangedEventArgs("SecondaryColor");
        internal static readonly PropertyChangedEventArgs Segments = new PropertyChangedEventArgs("Segments");
        /// <summary>
        /// The Select names are distinct notifications. SelectFilterCategoryCommand,
        /// SelectFilterProgressStatusCommand and SelectFilterStatusCommand each notify only their
        /// own exact name.
        /// </summary>
        internal static readonly PropertyChangedEventArgs SelectCategoryCommand = new PropertyChangedEventArgs("SelectCategoryCommand");
        /// <summary>
        /// Selected and IsSelected are different strings. A class exposing both has to raise both
        /// when selection changes, if views bind to each.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Selected = new PropertyChangedEventArgs("Selected");
        internal static readonly PropertyChangedEventArgs SelectFilterCategoryCommand = new PropertyChangedEventArgs("SelectFilterCategoryCommand");
        internal static readonly PropertyChangedEventArgs SelectFilterProgressStatusCommand = new PropertyChangedEventArgs("SelectFilterProgressStatusCommand");
        internal static readonly PropertyChangedEventArgs SelectFilterStatusCommand = new PropertyChangedEventArgs("SelectFilterStatusCommand");
        internal static readonly PropertyChangedEventArgs SelectFromGalleryCommand = new PropertyChangedEventArgs("SelectFromGalleryCommand");
        internal static readonly PropertyChangedEventArgs SelectItemCommand = new PropertyChangedEventArgs("SelectItemCommand");
        internal static readonly PropertyChangedEventArgs SelectMediaCommand = new PropertyChangedEventArgs("SelectMediaCommand");
        internal static readonly PropertyChangedEventArgs SelectMenuItemCommand = new PropertyChangedEventArgs("SelectMenuItemCommand");
        internal static readonly PropertyChangedEventArgs SelectPlatformCommand = new PropertyChangedEventArgs("SelectPlatformCommand");
        internal static readonly PropertyChangedEventArgs SettingChangedCommand = new PropertyChangedEventArgs("SettingChangedCommand");
        /// <summary>
        /// ShowMoreItems, ShowNoCategoriesMessage and ShowNotificationWidget are three yes-or-no
        /// names. Each one refreshes its binding only through its own args.
        /// </summary>
        internal static readonly PropertyChangedEventArgs ShowMoreItems = new PropertyChangedEventArgs("ShowMoreItems");
        internal static readonly PropertyChangedEventArgs ShowNoCategoriesMessage = new PropertyChangedEventArgs("ShowNoCategoriesMessage");
        internal static readonly PropertyChangedEventArgs ShowNotificationWidget = new PropertyChangedEventArgs("ShowNotificationWidget");
        internal static readonly PropertyChangedEventArgs SingleMenuItem = new PropertyChangedEventArgs("SingleMenuItem");
        internal static readonly PropertyChangedEventArgs SiteType = new PropertyChangedEventArgs("SiteType");
        internal static readonly PropertyChangedEventArgs Source = new PropertyChangedEventArgs("Source");
        /// <summary>
        /// StartedOn and StartedOnStatusTopic are separate names, just like FinishedOn and
        /// FinishedOnStatusTopic, and each is raised on its own.
        /// </summary>
        internal static readonly PropertyChangedEventArgs StartedOn = new PropertyChangedEventArgs("StartedOn");
        internal static readonly PropertyChangedEventArgs StartedOnStatusTopic = new PropertyChangedEventArgs("StartedOnStatusTopic");
        /// <summary>
        /// Status, StepId and Steps are single-word or short names that any class with matching
        /// properties can raise through these shared instances.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Status = new PropertyChangedEventArgs("Status");
        internal static readonly PropertyChangedEventArgs StepId = new PropertyChangedEventArgs("StepId");
        internal static readonly PropertyChangedEventArgs Steps = new PropertyChangedEventArgs("Steps");
        internal static readonly PropertyChangedEventArgs SubmitCommand = new PropertyChangedEventArgs("SubmitCommand");

        /// <summary>
        /// The T block. TakeAPhotoCommand and TakePhotoCommand differ by one letter and are two
        /// separate strings. A property is notified only by the args whose text matches its own
        /// name exactly.
        /// </summary>
        internal static readonly PropertyChangedEventArgs TabMenuCommand = new PropertyChangedEventArgs("TabMenuCommand");
        internal static readonly PropertyChangedEventArgs TakeAPhotoCommand = new PropertyChangedEventArgs("TakeAPhotoCommand");
        internal static readonly PropertyChangedEventArgs TakePhotoCommand = new PropertyChangedEventArgs("TakePhotoCommand");
        /// <summary>
        /// Target and TargetUser are separate names. Changing the user a target points to does not
        /// notify TargetUser unless that args is raised.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Target = new PropertyChangedEventArgs("Target");
        internal static readonly PropertyChangedEventArgs TargetUser = new PropertyChangedEventArgs("TargetUser");
        /// <summary>
        /// TempMainColor is independent of MainColor. Raising one does not notify listeners of the
        /// other.
        /// </summary>
        internal static readonly PropertyChangedEventArgs TempMainColor = new PropertyChangedEventArgs("TempMainColor");
        internal static readonly PropertyChangedEventArgs Text = new PropertyChangedEventArgs("Text");
        internal static readonly PropertyChangedEventArgs ThumbPath = new PropertyChangedEventArgs("ThumbPath");
        internal static readonly PropertyChangedEventArgs ThumbUrl = new PropertyChangedEventArgs("ThumbUrl");
        internal static readonly PropertyChangedEventArgs Title = new PropertyChangedEventArgs("Title");
        /// <summary>
        /// The Toggle names are distinct notifications. TogglePasswordVisibilityButtonIcon and
        /// TogglePasswordVisibilityCommand share a long prefix, but listeners still see them as
        /// different text.
        /// </summary>
        internal static readonly PropertyChangedEventArgs ToggleDontOpenModalAnymoreCheckCommand = new PropertyChangedEventArgs("ToggleDontOpenModalAnymoreCheckCommand");
        internal static readonly PropertyChangedEventArgs ToggleExternalResourcesMenuCommand = new PropertyChangedEventArgs("ToggleExternalResourcesMenuCommand");
        internal static readonly PropertyChangedEventArgs TogglePasswordVisibilityButtonIcon = new PropertyChangedEventArgs("TogglePasswordVisibilityButtonIcon");
        internal static readonly PropertyChangedEventArgs TogglePasswordVisibilityCommand = new PropertyChangedEventArgs("TogglePasswordVisibilityCommand");
        internal static readonly PropertyChangedEventArgs ToggleTrailStepMenuCommand = new PropertyChangedEventArgs("ToggleTrailStepMenuCommand");
        internal static readonly PropertyChangedEventArgs ToolbarItems = new PropertyChangedEventArgs("ToolbarItems");
        internal static readonly PropertyChangedEventArgs TopBannerImage = new PropertyChangedEventArgs("TopBannerImage");
        /// <summary>
        /// Topic, TopicId and Topics are three names. Topic and Topics differ only by the trailing
        /// s, and a handler comparing PropertyName has to match the exact form.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Topic = new PropertyChangedEventArgs("Topic");
        internal static readonly PropertyChangedEventArgs TopicId = new PropertyChangedEventArgs("TopicId");
        internal static readonly PropertyChangedEventArgs Topics = new PropertyChangedEventArgs("Topics");
        /// <summary>
        /// The Total names (TotalAllMedias, TotalHighlightedMedias, TotalItems, TotalMedias,
        /// TotalMediaSize, TotalNotifications) are each notified separately. For example, deleting
        /// one media item may affect TotalMedias and TotalMediaSize, and each one reaches the UI
        /// only through its own args.
        /// </summary>
        internal static readonly PropertyChangedEventArgs TotalAllMedias = new PropertyChangedEventArgs("TotalAllMedias");
        internal static readonly PropertyChangedEventArgs TotalHighlightedMedias = new PropertyChangedEventArgs("TotalHighlightedMedias");
        internal static readonly PropertyChangedEventArgs TotalItems = new PropertyChangedEventArgs("TotalItems");
        internal static readonly PropertyChangedEventArgs TotalMedias = new PropertyChangedEventArgs("TotalMedias");
        internal static readonly PropertyChangedEventArgs TotalMediaSize = new PropertyChangedEventArgs("TotalMediaSize");
        internal static readonly PropertyChangedEventArgs TotalNotifications = new PropertyChangedEventArgs("TotalNotifications");
        /// <summary>
        /// Trail, TrailId, TrailItemsIds, TrailItemsPrerequisites, TrailPrerequisites and
        /// TrailSteps share a prefix and are all matched as whole strings. Trail and Training are
        /// separate as well.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Trail = new PropertyChangedEventArgs("Trail");
        internal static readonly PropertyChangedEventArgs TrailId = new PropertyChangedEventArgs("TrailId");
        internal static readonly PropertyChangedEventArgs TrailItemsIds = new PropertyChangedEventArgs("TrailItemsIds");
        internal static readonly PropertyChangedEventArgs TrailItemsPrerequisites = new PropertyChangedEventArgs("TrailItemsPrerequisites");
        internal static readonly PropertyChangedEventArgs TrailPrerequisites = new PropertyChangedEventArgs("TrailPrerequisites");
        internal static readonly PropertyChangedEventArgs TrailSteps = new PropertyChangedEventArgs("TrailSteps");
        internal static readonly PropertyChangedEventArgs Training = new PropertyChangedEventArgs("Training");
        /// <summary>
        /// Type and its variants (TypeIcon, TypeId, TypeIdentifier, TypeName, TypeText) are six
        /// names. Properties computed from Type refresh only when their own args is raised after
        /// Type changes.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Type = new PropertyChangedEventArgs("Type");
        internal static readonly PropertyChangedEventArgs TypeIcon = new PropertyChangedEventArgs("TypeIcon");
        internal static readonly PropertyChangedEventArgs TypeId = new PropertyChangedEventArgs("TypeId");
        internal static readonly PropertyChangedEventArgs TypeIdentifier = new PropertyChangedEventArgs("TypeIdentifier");
        internal static readonly PropertyChangedEventArgs TypeName = new PropertyChangedEventArgs("TypeName");
        internal static readonly PropertyChangedEventArgs TypeText = new PropertyChangedEventArgs("TypeText");

        /// <summary>
        /// The U block. UpdatedOn and UpdateFiltersCommand are unrelated names despite the shared
        /// start.
        /// </summary>
        internal static readonly PropertyChangedEventArgs UpdatedOn = new PropertyChangedEventArgs("UpdatedOn");
        internal static readonly PropertyChangedEventArgs UpdateFiltersCommand = new PropertyChangedEventArgs("UpdateFiltersCommand");
        /// <summary>
        /// Url and UrlAccess are separate notifications. UrlApiLmsNet and UrlLmsNet keep their
        /// mixed casing, and UrlApiLmsNet contains the text of UrlLmsNet only in part, so the two
        /// never match each other.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Url = new PropertyChangedEventArgs("Url");
        internal static readonly PropertyChangedEventArgs UrlAccess = new PropertyChangedEventArgs("UrlAccess");
        internal static readonly PropertyChangedEventArgs UrlApiLmsNet = new PropertyChangedEventArgs("UrlApiLmsNet");
        internal static readonly PropertyChangedEventArgs UrlLmsNet = new PropertyChangedEventArgs("UrlLmsNet");
        /// <summary>
        /// User and UserId are separate names. Replacing the user object does not notify UserId
        /// unless UserId's args is raised as well.
        /// </summary>
        internal static readonly PropertyChangedEventArgs User = new PropertyChangedEventArgs("User");
        internal static readonly PropertyChangedEventArgs UserId = new PropertyChangedEventArgs("UserId");
        internal static readonly PropertyChangedEventArgs UserLoginCommand = new PropertyChangedEventArgs("UserLoginCommand");
        internal static readonly PropertyChangedEventArgs UserSystemLegacyId = new PropertyChangedEventArgs("UserSystemLegacyId");

        /// <summary>
        /// The V block. Value is a generic name that any class with a Value property can raise
        /// through this same instance, since the args records only the text "Value".
        /// </summary>
        internal static readonly PropertyChangedEventArgs Value = new PropertyChangedEventArgs("Value");
        internal static readonly PropertyChangedEventArgs VideoUploadAllowed = new PropertyChangedEventArgs("VideoUploadAllowed");
        /// <summary>
        /// ViewCount and ViewsText are separate names. A formatted views label refreshes only when
        /// ViewsText is raised after the count changes.
        /// </summary>
        internal static readonly PropertyChangedEventArgs ViewCount = new PropertyChangedEventArgs("ViewCount");
        internal static readonly PropertyChangedEventArgs ViewImageCommand = new PropertyChangedEventArgs("ViewImageCommand");
        internal static readonly PropertyChangedEventArgs ViewsText = new PropertyChangedEventArgs("ViewsText");
        internal static readonly PropertyChangedEventArgs ViewUrl = new PropertyChangedEventArgs("ViewUrl");
        /// <summary>
        /// VisibleOnMedias is matched as whole text, like every name here, and is not tied to any
        /// other field.
        /// </summary>
        internal static readonly PropertyChangedEventArgs VisibleOnMedias = new PropertyChangedEventArgs("VisibleOnMedias");

        /// <summary>
        /// The W block. The three WebView command names differ only by the word before Command, and
        /// each one notifies only bindings on its own exact string.
        /// </summary>
        internal static readonly PropertyChangedEventArgs WarnCompleteItemCommand = new PropertyChangedEventArgs("WarnCompleteItemCommand");
        internal static readonly PropertyChangedEventArgs WebViewJsActionExecutedCommand = new PropertyChangedEventArgs("WebViewJsActionExecutedCommand");
        internal static readonly PropertyChangedEventArgs WebViewNavigatedCommand = new PropertyChangedEventArgs("WebViewNavigatedCommand");
        internal static readonly PropertyChangedEventArgs WebViewNavigatingCommand = new PropertyChangedEventArgs("WebViewNavigatingCommand");

        /// <summary>
        /// Workload is the last field. Because no initializer reads another field, the text order
        /// of these declarations has no effect on their values; a new name can go into its
        /// alphabetical place without affecting the others.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Workload = new PropertyChangedEventArgs("Workload");
    }
}
