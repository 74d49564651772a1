/*
 * Wraps a view model's content in a page frame built from a templated grid and content presenter,
 * adding and removing a toolbar, an offline banner, a download progress banner and a pop-up
 * secondary menu as grid rows and overlays. When the binding context becomes a BaseViewModel, the
 * page passes itself to the view model, locates the template parts, lays out each element for the
 * current state, and listens to the view model's PropertyChanged so connection and download
 * changes update the banners. Bindable properties switch elements on or off and re-run the
 * matching update method. On iOS the page pads itself by safe-area insets kept in a static field
 * shared by all pages. The secondary menu opens on a messaging-center request from the toolbar,
 * subscribed only while the page is visible.
 */
using FFImageLoading.Svg.Forms;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Components;
using LMS.App.UI.Helpers.Extensions;
using LMS.App.UI.I18N;
using LMS.App.UI.Models;
using LMS.App.UI.ViewModels.Base;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseVMContentPage : VmContentPage
    {
        /// <summary>
        /// Last safe-area insets read with at least one non-zero side; because it is static, a page
        /// that reads all-zero insets reuses the value another page stored.
        /// </summary>
        private static Thickness _storedSafeArea;

        /// <summary>
        /// Grid from the page's control template. The toolbar sits in row 0 and the content
        /// presenter in row 1, or rows 0–1 without a toolbar. Banners are appended as extra rows
        /// below them.
        /// </summary>
        protected Grid _pageContainer;
        protected ContentPresenter _contentPresenter;
        /// <summary>
        /// View model the page currently listens to, kept so its PropertyChanged handler can be
        /// detached when the binding context changes.
        /// </summary>
        protected BaseViewModel _bindingContext;
        /// <summary>
        /// When true, UpdateToolbarData shows the back button whatever the navigation stack holds
        /// and clears the view model's toolbar items.
        /// </summary>
        protected bool _forceCanGoBack;

        protected Toolbar _toolbar;

        protected ContentView _secondaryMenuBlocker;
        protected Frame _secondaryMenu;
        protected Rectangle _secondaryMenuOriginalValues;

        protected ContentView _offlineMessage;
        /// <summary>
        /// Row added to the grid only while the offline banner is shown; the same instance is
        /// removed again, so the row count returns to its previous value.
        /// </summary>
        protected RowDefinition _offlineMessageRowDefinition;

        protected StackLayout _downloadMessage;
        protected ProgressBar _downloadMessageProgressBar;
        protected Label _downloadMessageProgressText;
        /// <summary>
        /// Row added only while the download banner is shown and removed by the same instance when
        /// the download ends.
        /// </summary>
        protected RowDefinition _downloadMessageRowDefinition;

        /// <summary>
        /// Set while UpdateSecondaryMenu runs, so a second request arriving meanwhile is ignored;
        /// this covers the toolbar message, a blocker tap or an item tap.
        /// </summary>
        protected bool _updatingSecondaryMenu;

        /// <summary>
        /// Defaults to white. A change copies the color onto the page container grid, but only once
        /// that grid has been found.
        /// </summary>
        public static readonly BindableProperty PageBackgroundColorProperty =
            BindableProperty.Create(nameof(PageBackgroundColor), typeof(Color), typeof(BaseVMContentPage), Color.White, BindingMode.OneWay, propertyChanged: (b, o, n) => ((BaseVMContentPage)b).TryUpdatePageContainerBackgroundColor());

        /// <summary>
        /// Defaults to true; a change adds or removes the toolbar row through UpdateToolbar.
        /// </summary>
        public static readonly BindableProperty HasToolbarProperty =
            BindableProperty.Create(nameof(HasToolbar), typeof(bool), typeof(BaseVMContentPage), true, BindingMode.OneWay, propertyChanged: (b, o, n) => ((BaseVMContentPage)b).UpdateToolbar());

        /// <summary>
        /// Defaults to true. The change handler passes isConnected as true, which can only remove a
        /// visible banner; switching it back on shows nothing until the next IsConnected change
        /// from the view model.
        /// </summary>
        public static readonly BindableProperty HasOfflineMessageProperty =
            BindableProperty.Create(nameof(HasOfflineMessage), typeof(bool), typeof(BaseVMContentPage), true, BindingMode.OneWay, propertyChanged: (b, o, n) => ((BaseVMContentPage)b).UpdateOfflineMessage(true));

        /// <summary>
        /// Defaults to true. The change handler passes isDownloading as false, so it only removes a
        /// visible banner; the banner returns on the next download-state or progress change.
        /// </summary>
        public static readonly BindableProperty HasDownloadProgressMessageProperty =
            BindableProperty.Create(nameof(HasDownloadProgressMessage), typeof(bool), typeof(BaseVMContentPage), true, BindingMode.OneWay, propertyChanged: (b, o, n) => ((BaseVMContentPage)b).UpdateDownloadMessage(false, 0));

        public Color PageBackgroundColor
        {
            get => (Color)GetValue(PageBackgroundColorProperty);
            set
            {
                if (PageBackgroundColor == value)
                    return;

                SetValue(PageBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasToolbar
        {
            get => (bool)GetValue(HasToolbarProperty);
            set
            {
                if (HasToolbar == value)
                    return;

                SetValue(HasToolbarProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Not a bindable property: it reads and writes the toolbar directly, so _toolbar must
        /// already exist. UpdateToolbarData later overwrites CanGoBack from the navigation stack
        /// unless ForceBackButton is set.
        /// </summary>
        public bool HasBackButton
        {
            get => _toolbar.CanGoBack;
            set
            {
                if (HasBackButton == value)
                    return;

                _toolbar.CanGoBack = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only stores the flag. It takes effect at the next UpdateToolbarData call, which happens
        /// on appearing, on a title change or when the toolbar is inserted.
        /// </summary>
        public bool ForceBackButton
        {
            get { return _forceCanGoBack; }
            set
            {
                if (_forceCanGoBack == value)
                    return;

                _forceCanGoBack = value;
                OnPropertyChanged();
            }
        }

        public bool HasOfflineMessage
        {
            get => (bool)GetValue(HasOfflineMessageProperty);
            set
            {
                if (HasOfflineMessage == value)
                    return;

                SetValue(HasOfflineMessageProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasDownloadProgressMessage
        {
            get => (bool)GetValue(HasDownloadProgressMessageProperty);
            set
            {
                if (HasDownloadProgressMessage == value)
                    return;

                SetValue(HasDownloadProgressMessageProperty, value);
                OnPropertyChanged();
            }
        }

        public BaseVMContentPage()
        {
            // The navigation bar is hidden because the page draws its own Toolbar inside the
            // template grid.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Insets can change when the size changes, for example on rotation, so they are read
            // again on each size allocation.
            TryUpdateSafeArea();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            TryUpdatePageContainerBackgroundColor();
            TryUpdateSafeArea();

            // The subscription is keyed to this page and removed in OnDisappearing, so only the
            // visible page reacts when a toolbar asks for its secondary menu.
            MessagingCenter.Subscribe<Toolbar>(this, "ToolbarSecondaryMenuRequested", async s => await UpdateSecondaryMenu());

            // Runs on a thread-pool task; subclasses override UpdateOrientationLock to choose
            // other orientations.
            Task.Run(() => UpdateOrientationLock());

            // Refreshes the back button and title, since the navigation stack may have changed
            // while the page was hidden.
            UpdateToolbarData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<Toolbar>(this, "ToolbarSecondaryMenuRequested");
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A Padding change made elsewhere is set back to the stored safe area on iOS.
            if (propertyName == PaddingProperty.PropertyName)
                TryUpdateSafeArea();

            if (propertyName == PageBackgroundColorProperty.PropertyName)
                TryUpdatePageContainerBackgroundColor();

            if (propertyName == TitleProperty.PropertyName)
                UpdateToolbarData();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            (BindingContext as BaseViewModel)?.SetPageInstance(this);

            // The old view model is detached before the reference is replaced; otherwise it would
            // keep driving this page's banners.
            if (_bindingContext != null)
                _bindingContext.PropertyChanged -= OnBindingContextPropertyChanged;

            // A direct cast, so the binding context must be a BaseViewModel or null; any other
            // type throws InvalidCastException.
            _bindingContext = (BaseViewModel)BindingContext;

            if (_bindingContext != null)
            {
                // The template parts must be found before the toolbar and banners are placed,
                // because every later update method uses _pageContainer.
                ParsePageContainer();
                UpdateToolbar();
                // Brings the banners in line with the view model's current state before listening
                // for changes.
                UpdateOfflineMessage(_bindingContext.IsConnected);
                UpdateDownloadMessage(_bindingContext.IsDownloadingMedias, _bindingContext.DownloadingMediasProgress);

                _bindingContext.PropertyChanged += OnBindingContextPropertyChanged;
            }
        }

        protected virtual void UpdateOrientationLock()
        {
            // By default every page is locked to portrait.
            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }

        protected virtual void OnBindingContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both download properties lead to the same update, which reads the current state and
            // progress from the view model rather than from the event.
            switch (e.PropertyName)
            {
                case "IsConnected":
                    UpdateOfflineMessage(_bindingContext.IsConnected);
                    break;
                case "IsDownloadingMedias":
                    UpdateDownloadMessage(_bindingContext.IsDownloadingMedias, _bindingContext.DownloadingMediasProgress);
                    break;
                case "DownloadingMediasProgress":
                    UpdateDownloadMessage(_bindingContext.IsDownloadingMedias, _bindingContext.DownloadingMediasProgress);
                    break;
            }
        }

        #region Page Container

        protected void ParsePageContainer()
        {
            // The names must match elements in the page's control template.
            _pageContainer = this.FindTemplateElementByName<Grid>("pageContainer");
            _contentPresenter = this.FindTemplateElementByName<ContentPresenter>("contentPresenter");
        }

        protected void TryUpdatePageContainerBackgroundColor()
        {
            // Does nothing until ParsePageContainer has found the grid. OnAppearing and later
            // property changes apply the color afterwards.
            if (_pageContainer != null)
                _pageContainer.BackgroundColor = PageBackgroundColor;
        }

        protected void TryUpdateSafeArea()
        {
            // On other platforms the padding is left as set.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var safeArea = On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
                // All-zero insets count as not yet known and do not overwrite the stored value;
                // for example, (0,44,0,34) is stored, and a later (0,0,0,0) leaves it in place.
                if (safeArea.Top != 0 || safeArea.Right != 0 || safeArea.Bottom != 0 || safeArea.Left != 0)
                    _storedSafeArea = safeArea;

                // The page's own background, seen in the padded safe-area margins, is read by key
                // from the application resources.
                if (_storedSafeArea != null)
                    BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["MainColor"];

                // Compared first so that Padding is set only when it differs; setting it raises
                // OnPropertyChanged, which calls this method again.
                if (Padding != _storedSafeArea)
                    Padding = _storedSafeArea;
            }
        }

        #endregion

        #region Toolbar

        protected virtual void BuildToolbar()
        {
            // The toolbar is built once and reused. It keeps the view model current at build time
            // as its binding context, with its back command and items bound by property name.
            if (_toolbar != null)
                return;

            _toolbar = new Toolbar();
            _toolbar.BindingContext = _bindingContext;
            _toolbar.SetBinding(Toolbar.BackButtonCommandProperty, "BackButtonCommand");
            _toolbar.SetBinding(Toolbar.ItemsProperty, "ToolbarItems");
        }

        protected virtual void UpdateToolbar()
        {
            // Checked against the grid's children so repeated calls add or remove the toolbar at
            // most once.
            bool containerHasToolbar = _toolbar != null && _pageContainer.Children.Contains(_toolbar);

            if (!HasToolbar && containerHasToolbar)
            {
                _pageContainer.Children.Remove(_toolbar);
                // Without a toolbar the content presenter fills both rows 0 and 1.
                Grid.SetRow(_contentPresenter, 0);
                Grid.SetRowSpan(_contentPresenter, 2);
            }

            if (HasToolbar && !containerHasToolbar)
            {
                BuildToolbar();
                // The toolbar goes in column 0, row 0, and the content moves down to row 1 alone.
                _pageContainer.Children.Add(_toolbar, 0, 0);
                Grid.SetRow(_contentPresenter, 1);
                Grid.SetRowSpan(_contentPresenter, 1);
                // A newly inserted toolbar needs its title and back-button state set.
                UpdateToolbarData();
            }
        }

        protected virtual void UpdateToolbarData()
        {
            if (_toolbar == null)
                return;

            if (_forceCanGoBack)
            {
                // Forced mode drops the view model's toolbar items, hides the menu button and
                // always shows the back button.
                _bindingContext.ToolbarItems.Clear();
                _toolbar.SetBinding(Toolbar.ItemsProperty, "toolbarItems");

                _toolbar.HasMenuButton = false;
                _toolbar.CanGoBack = true;
            }
            else
            {
                // The back button shows only when this page is above the root in the stack.
                // IndexOf gives -1 when the page is absent and 0 for the root; for example, a
                // stack [Home, Course, this] gives 2, so CanGoBack is true.
                _toolbar.CanGoBack = Array.IndexOf(Navigation.NavigationStack.ToArray(), this) > 0;
            }

            _toolbar.Title = Title;
        }

        #endregion

        #region Secondary Menu

        protected virtual void BuildSecondaryMenu()
        {
            // Skips building when the menu already exists or the view model has no toolbar items;
            // callers test _secondaryMenu for null to see whether anything can be shown.
            if (_secondaryMenuBlocker != null || _bindingContext?.ToolbarItems?.Any() != true)
                return;

            try
            {
                TapGestureRecognizer secondaryMenuBlockerTapRecognizer = new TapGestureRecognizer();
                secondaryMenuBlockerTapRecognizer.Tapped += async (s, e) => await UpdateSecondaryMenu();

                _secondaryMenuBlocker = new ContentView();
                _secondaryMenuBlocker.BackgroundColor = Color.Transparent;
                _secondaryMenuBlocker.HorizontalOptions = LayoutOptions.FillAndExpand;
                _secondaryMenuBlocker.VerticalOptions = LayoutOptions.FillAndExpand;
                _secondaryMenuBlocker.GestureRecognizers.Add(secondaryMenuBlockerTapRecognizer);

                // The 40-unit row height is shared by the list's RowHeight, its height request and
                // each label, which uses 39.
                int rowHeight = 40;
                // Only secondary-order items are listed. Where is deferred, so the query is
                // evaluated when the list reads ItemsSource and again by Count below.
                var items = _bindingContext.ToolbarItems.Where(x => x.Order == ToolbarItemOrder.Secondary);

                // Each row shows an SVG icon bound to Icon next to a label bound to Text.
                DataTemplate itemTemplate = new DataTemplate(() =>
                {
                    SvgCachedImage image = new SvgCachedImage()
                    {
                        Aspect = Aspect.AspectFit,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        WidthRequest = 24,
                        HeightRequest = 24
                    };
                    image.SetBinding(SvgCachedImage.SourceProperty, new Binding("Icon"));

                    Label label = new Label();
                    label.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
                    label.HeightRequest = rowHeight - 1;
                    label.LineBreakMode = LineBreakMode.TailTruncation;
                    label.TextColor = Color.FromHex("#888888");
                    label.HorizontalTextAlignment = TextAlignment.Start;
                    label.VerticalTextAlignment = TextAlignment.Center;
                    label.HorizontalOptions = LayoutOptions.FillAndExpand;
                    label.VerticalOptions = LayoutOptions.FillAndExpand;
                    label.SetBinding(Label.TextProperty, "Text");

                    StackLayout itemLayout = new StackLayout();
                    itemLayout.Orientation = StackOrientation.Horizontal;
                    itemLayout.Spacing = 5;
                    itemLayout.HorizontalOptions = LayoutOptions.StartAndExpand;
                    itemLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                    itemLayout.Padding = new Thickness(2, 0, 2, 0);
                    itemLayout.Children.Add(image);
                    itemLayout.Children.Add(label);

                    return new ViewCell { View = itemLayout };
                });

                Xamarin.Forms.ListView itemsView = new Xamarin.Forms.ListView();
                itemsView.ItemTapped += OnSecondaryMenuItemTapped;
                itemsView.ItemTemplate = itemTemplate;
                itemsView.ItemsSource = items;
                itemsView.HasUnevenRows = true;
                itemsView.RowHeight = rowHeight;
                itemsView.SeparatorVisibility = SeparatorVisibility.None;
                itemsView.HorizontalOptions = LayoutOptions.FillAndExpand;
                itemsView.VerticalOptions = LayoutOptions.FillAndExpand;
                // The list is sized to fit every row; for example, three secondary items give a
                // height of 120.
                itemsView.HeightRequest = items.Count() * rowHeight;

                _secondaryMenu = new Frame();
                _secondaryMenu.BorderColor = Color.Transparent;
                _secondaryMenu.BackgroundColor = Color.FromHex("#FAFAFA");
                _secondaryMenu.Content = itemsView;
                _secondaryMenu.CornerRadius = 4;
                _secondaryMenu.Padding = new Thickness(10, 0, 10, 0);
                _secondaryMenu.HorizontalOptions = LayoutOptions.End;
                _secondaryMenu.VerticalOptions = LayoutOptions.Start;
                _secondaryMenu.WidthRequest = 150;

                // The margin places the menu just under the toolbar at the top right, with offsets
                // that differ by platform; other platforms get no margin.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        _secondaryMenu.Margin = new Thickness(0, 46, 3, 0);
                        break;

                    case Device.iOS:
                        _secondaryMenu.Margin = new Thickness(0, 53, 3, 0);
                        break;
                }
            }
            catch (Exception)
            {
                // On any failure both views are cleared, so UpdateSecondaryMenu adds nothing and
                // the next request tries to build again.
                _secondaryMenuBlocker = null;
                _secondaryMenu = null;
            }
        }

        /// <summary>
        /// Opens the secondary menu when it is closed and closes it when it is open. The blocker and
        /// the menu span every row of the page container, so a tap anywhere outside the menu closes
        /// it.
        /// </summary>
        protected async Task UpdateSecondaryMenu()
        {
            if (_updatingSecondaryMenu)
                return;

            _updatingSecondaryMenu = true;

            try
            {
                // Whether the menu is open is judged by grid membership, not by a separate flag.
                bool containerHasSecondaryMenu = _secondaryMenu != null && _pageContainer.Children.Contains(_secondaryMenu);

                if (containerHasSecondaryMenu)
                {
                    // Closing removes both overlays but keeps the built views for reuse.
                    _pageContainer.Children.Remove(_secondaryMenu);
                    _pageContainer.Children.Remove(_secondaryMenuBlocker);
                }
                else
                {
                    BuildSecondaryMenu();

                    if (_secondaryMenu != null)
                    {
                        // Both overlays span every current row, including banner rows, and at
                        // least one row; for example, with three row definitions they cover rows
                        // 0–2. The blocker is added first so the menu is drawn above it.
                        int rows = Math.Max(1, _pageContainer.RowDefinitions.Count);

                        _pageContainer.Children.Add(_secondaryMenuBlocker, 0, 0);
                        Grid.SetRowSpan(_secondaryMenuBlocker, rows);
                        _pageContainer.Children.Add(_secondaryMenu, 0, 0);
                        Grid.SetRowSpan(_secondaryMenu, rows);
                    }
                }
            }
            finally
            {
                _updatingSecondaryMenu = false;
            }
        }

        protected async void OnSecondaryMenuItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps made while the menu is updating are ignored. Otherwise the menu closes first,
            // then the tapped item's command runs with its parameter.
            if (_updatingSecondaryMenu)
                return;

            await UpdateSecondaryMenu();

            // Items that are not a ToolbarMenuItem run nothing.
            var item = e.Item as ToolbarMenuItem;
            item?.Command?.Execute(item?.CommandParameter);
        }

        #endregion

        #region Offline Message

        protected virtual void BuildOfflineMessage()
        {
            // The banner is built once, with its 30-unit row, and reused on every later display.
            if (_offlineMessage != null)
                return;

            Label offlineLabel = new Label();
            offlineLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            offlineLabel.Text = Expressions.PageBaseStatusOffline;
            offlineLabel.TextColor = Color.White;
            offlineLabel.HorizontalTextAlignment = TextAlignment.Center;
            offlineLabel.VerticalTextAlignment = TextAlignment.Center;
            offlineLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            offlineLabel.VerticalOptions = LayoutOptions.FillAndExpand;

            _offlineMessage = new ContentView();
            _offlineMessage.BackgroundColor = Color.FromHex("#212121");
            _offlineMessage.Content = offlineLabel;
            _offlineMessage.HorizontalOptions = LayoutOptions.FillAndExpand;
            _offlineMessage.VerticalOptions = LayoutOptions.FillAndExpand;
            _offlineMessage.Padding = new Thickness(10, 0, 10, 0);

            _offlineMessageRowDefinition = new RowDefinition();
            _offlineMessageRowDefinition.Height = 30;
        }

        protected virtual void UpdateOfflineMessage(bool isConnected)
        {
            // Removal depends only on the connection, while showing also requires
            // HasOfflineMessage.
            bool containerHasOfflineMessage = _offlineMessage != null && _pageContainer.Children.Contains(_offlineMessage);

            if (isConnected && containerHasOfflineMessage)
            {
                _pageContainer.Children.Remove(_offlineMessage);
                _pageContainer.RowDefinitions.Remove(_offlineMessageRowDefinition);
            }

            if (HasOfflineMessage && !isConnected && !containerHasOfflineMessage)
            {
                BuildOfflineMessage();
                _pageContainer.RowDefinitions.Add(_offlineMessageRowDefinition);
                // The row index is that of the row just added, the last one in RowDefinitions.
                // The banners stack in the order they appear.
                _pageContainer.Children.Add(_offlineMessage, 0, _pageContainer.RowDefinitions.Count - 1);
            }
        }

        #endregion

        #region Download Message

        protected virtual void BuildDownloadMessage()
        {
            // Built once: the text sits above the progress bar on the left, the percentage label
            // on the right, with a 50-unit row.
            if (_downloadMessage != null)
                return;

            Label label = new Label();
            label.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.Text = Expressions.PageBaseStatusDownloading;
            label.TextColor = Color.White;
            label.VerticalTextAlignment = TextAlignment.End;

            _downloadMessageProgressBar = new ProgressBar();
            _downloadMessageProgressBar.ProgressColor = Color.FromHex("#49AD7A");
            _downloadMessageProgressBar.HorizontalOptions = LayoutOptions.FillAndExpand;

            StackLayout downloadProgressBarLayout = new StackLayout();
            downloadProgressBarLayout.Orientation = StackOrientation.Vertical;
            downloadProgressBarLayout.Spacing = 0;
            downloadProgressBarLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            downloadProgressBarLayout.VerticalOptions = LayoutOptions.Center;
            downloadProgressBarLayout.Children.Add(label);
            downloadProgressBarLayout.Children.Add(_downloadMessageProgressBar);

            _downloadMessageProgressText = new Label();
            _downloadMessageProgressText.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            _downloadMessageProgressText.TextColor = Color.White;
            _downloadMessageProgressText.VerticalOptions = LayoutOptions.FillAndExpand;
            _downloadMessageProgressText.VerticalTextAlignment = TextAlignment.Center;

            _downloadMessage = new StackLayout();
            _downloadMessage.BackgroundColor = Color.FromHex("#212121");
            _downloadMessage.Orientation = StackOrientation.Horizontal;
            _downloadMessage.Padding = new Thickness(10, 0, 10, 0);
            _downloadMessage.Spacing = 10;
            _downloadMessage.HorizontalOptions = LayoutOptions.FillAndExpand;
            _downloadMessage.VerticalOptions = LayoutOptions.FillAndExpand;
            _downloadMessage.Children.Add(downloadProgressBarLayout);
            _downloadMessage.Children.Add(_downloadMessageProgressText);

            _downloadMessageRowDefinition = new RowDefinition();
            _downloadMessageRowDefinition.Height = 50;
        }

        protected virtual void UpdateDownloadMessage(bool isDownloading, double progress)
        {
            // The grid change runs on the UI thread through BeginInvokeOnMainThread, using the
            // isDownloading and progress values captured at the call.
            Device.BeginInvokeOnMainThread(() =>
            {
                bool containerHasDownloadMessage = _downloadMessage != null && _pageContainer.Children.Contains(_downloadMessage);

                if (!isDownloading && containerHasDownloadMessage)
                {
                    _pageContainer.Children.Remove(_downloadMessage);
                    _pageContainer.RowDefinitions.Remove(_downloadMessageRowDefinition);
                }

                // While downloading, the bar and text update on every call, including when the
                // banner was already shown.
                if (HasDownloadProgressMessage && isDownloading)
                {
                    if (!containerHasDownloadMessage)
                    {
                        BuildDownloadMessage();
                        _pageContainer.RowDefinitions.Add(_downloadMessageRowDefinition);
                        // The row index is that of the row just added, so the banner stacks below
                        // any banner added earlier.
                        _pageContainer.Children.Add(_downloadMessage, 0, _pageContainer.RowDefinitions.Count - 1);
                    }

                    // Progress is given as a percentage from 0 to 100, while the bar takes 0 to 1;
                    // for example, 42.5 gives a bar value of 0.425 and the text "42.5%".
                    _downloadMessageProgressBar.Progress = progress / 100;
                    _downloadMessageProgressText.Text = $"{progress}%";
                }
            });
        }

        #endregion
    }
}
