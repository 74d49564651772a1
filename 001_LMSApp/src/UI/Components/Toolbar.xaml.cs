/*
 * Renders a page header with a leading menu-or-back button, a title and a row of action buttons
 * built from a collection of ToolbarMenuItem. Property setters and the constructor's
 * PropertyChanged subscription both lead into OnPropertyChanged, which picks one of three
 * TryUpdate methods that write straight into the XAML-named elements. Item collections are watched
 * through CollectionChanged, so adding or removing an item rebuilds the button row. Taps either
 * run the back command or broadcast a MessagingCenter message with the Toolbar as sender, and
 * subscribers decide what the menu does.
 */
using FFImageLoading.Svg.Forms;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LMS.App.UI.Models;

namespace LMS.App.UI.Components
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class Toolbar : ContentView
    {
        /// <summary>
        /// Message names sent through MessagingCenter; a subscriber must use these exact strings
        /// and Toolbar as the sender type to receive them.
        /// </summary>
        public const string TOOLBAR_MENU_REQUESTED = "ToolbarMenuRequested";
        public const string TOOLBAR_SECONDARY_MENU_REQUESTED = "ToolbarSecondaryMenuRequested";

        #region Properties
        public bool HasMenuButton
        {
            get => (bool)GetValue(HasMenuButtonProperty);
            // The equality check skips both the store and the refresh when the value is unchanged.
            // The setter then calls the private handler directly; values set by a binding go
            // through SetValue instead and reach the same handler via the PropertyChanged
            // subscription.
            set
            {
                if (HasMenuButton == value) return;
                SetValue(HasMenuButtonProperty, value);
                OnPropertyChanged(this, new PropertyChangedEventArgs(nameof(HasMenuButton)));
            }
        }
        /// <summary>
        /// Defaults to true, so the leading button container is visible even when CanGoBack is
        /// false.
        /// </summary>
        public static readonly BindableProperty HasMenuButtonProperty = BindableProperty.Create(
            nameof(HasMenuButton), typeof(bool), typeof(Toolbar), true, BindingMode.OneWay);

        public bool CanGoBack
        {
            get => (bool)GetValue(CanGoBackProperty);
            set
            {
                if (CanGoBack == value) return;
                SetValue(CanGoBackProperty, value);
                OnPropertyChanged(this, new PropertyChangedEventArgs(nameof(CanGoBack)));
            }
        }
        public static readonly BindableProperty CanGoBackProperty = BindableProperty.Create(
            nameof(CanGoBack), typeof(bool), typeof(Toolbar), false, BindingMode.OneWay);

        public DelegateCommand BackButtonCommand
        {
            get => (DelegateCommand)GetValue(BackButtonCommandProperty);
            set
            {
                if (BackButtonCommand == value) return;
                SetValue(BackButtonCommandProperty, value);
                OnPropertyChanged(this, new PropertyChangedEventArgs(nameof(BackButtonCommand)));
            }
        }
        public static readonly BindableProperty BackButtonCommandProperty = BindableProperty.Create(
            nameof(BackButtonCommand), typeof(DelegateCommand), typeof(Toolbar), null, BindingMode.OneWay);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                if (Title == value) return;
                SetValue(TitleProperty, value);
                OnPropertyChanged(this, new PropertyChangedEventArgs(nameof(Title)));
            }
        }
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title), typeof(string), typeof(Toolbar), string.Empty, BindingMode.OneWay);

        public ObservableCollection<ToolbarMenuItem> Items
        {
            get => (ObservableCollection<ToolbarMenuItem>)GetValue(ItemsProperty);
            set
            {
                if (Items == value) return;
                SetValue(ItemsProperty, value);
                OnPropertyChanged(this, new PropertyChangedEventArgs(nameof(Items)));
            }
        }
        /// <summary>
        /// Each Toolbar gets its own default collection, already wired to rebuild the buttons when
        /// items are added or removed.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
            nameof(Items),
            typeof(ObservableCollection<ToolbarMenuItem>),
            typeof(Toolbar),
            null,
            BindingMode.OneWay,
            propertyChanged: OnItemsPropertyChanged,
            defaultValueCreator: bindable =>
            {
                // The propertyChanged callback is not raised for a created default, so the
                // subscription has to be made here or item changes on the default collection would
                // never rebuild the buttons.
                var collection = new ObservableCollection<ToolbarMenuItem>();
                collection.CollectionChanged += ((Toolbar)bindable).OnItemsCollectionChanged;
                return collection;
            });
        #endregion

        /// <summary>
        /// The handler is subscribed only after InitializeComponent, so changes that XAML applies
        /// while loading do not reach the TryUpdate methods through this path.
        /// </summary>
        public Toolbar()
        {
            InitializeComponent();
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Maps each changed property to the refresh that reads it; HasMenuButton and CanGoBack
        /// share one because the leading button depends on both.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == HasMenuButtonProperty.PropertyName || e.PropertyName == CanGoBackProperty.PropertyName)
            {
                TryUpdateMenu();
            }
            else if (e.PropertyName == TitleProperty.PropertyName)
            {
                TryUpdateTitle();
            }
            else if (e.PropertyName == ItemsProperty.PropertyName)
            {
                TryUpdateMenuButtons();
            }
        }

        /// <summary>
        /// Moves the CollectionChanged subscription from the replaced collection to the new one, so
        /// a discarded collection no longer triggers rebuilds and the new one does; a null value on
        /// either side is skipped.
        /// </summary>
        protected static void OnItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is ObservableCollection<ToolbarMenuItem> oldCollection)
            {
                oldCollection.CollectionChanged -= ((Toolbar)bindable).OnItemsCollectionChanged;
            }
            if (newValue is ObservableCollection<ToolbarMenuItem> newCollection)
            {
                newCollection.CollectionChanged += ((Toolbar)bindable).OnItemsCollectionChanged;
            }
        }

        protected void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            TryUpdateMenuButtons();
        }

        public void TryUpdateMenu()
        {
            // Named elements are null until InitializeComponent has loaded the XAML, and the null
            // checks make these methods do nothing then. The container is hidden only when both
            // flags are false.
            if (menuButtonContainer != null) menuButtonContainer.IsVisible = (HasMenuButton || CanGoBack);

            // CanGoBack wins over the menu: with CanGoBack true the arrow icon is shown and a tap
            // runs BackButtonCommand instead of sending the menu message.
            if (menuButton != null) menuButton.Source = (!CanGoBack ? SvgImageSource.FromFile("icon_menu.svg") : SvgImageSource.FromFile("icon_arrow_left.svg"));
        }

        public void TryUpdateTitle()
        {
            if (titleLabel != null) titleLabel.Text = Title;
        }

        /// <summary>
        /// Builds a new list on every call and assigns it as ItemsSource, so the row always matches
        /// the current Items. With Items null both queries short-circuit and ItemsSource becomes
        /// null.
        /// </summary>
        public void TryUpdateMenuButtons()
        {
            if (menuButtons != null)
            {
                // Parse Menu Items
                var items = Items?.ToList()?.Where(x => x.Order != ToolbarItemOrder.Secondary).ToList();
                // Secondary items are never shown as buttons; their presence only adds one
                // overflow button. For Items [A (Primary), B (Secondary), C (Secondary)] the row
                // becomes [A, more].
                var hasSecondaryItems = Items?.ToList()?.Where(x => x.Order == ToolbarItemOrder.Secondary)?.Any() ?? false;
                if (hasSecondaryItems)
                {
                    // The overflow button's command only sends the secondary-menu message, and the
                    // subscriber must present the secondary items itself.
                    items.Add(new ToolbarMenuItem { Icon = "icon_more.svg", Command = new DelegateCommand(OnSecondaryMenuButtonTapped) });
                }
                menuButtons.ItemsSource = items;
            }
        }

        /// <summary>
        /// Tap handler for the leading button, which switches on the same CanGoBack flag that chose
        /// its icon in TryUpdateMenu.
        /// </summary>
        protected void OnMenuButtonTapped(object sender, EventArgs e)
        {
            if (!CanGoBack)
            {
                MessagingCenter.Send(this, TOOLBAR_MENU_REQUESTED);
            }
            else
            {
                // With CanGoBack true but no BackButtonCommand bound, the tap does nothing.
                BackButtonCommand?.Execute();
            }
        }

        protected void OnSecondaryMenuButtonTapped()
        {
            MessagingCenter.Send(this, TOOLBAR_SECONDARY_MENU_REQUESTED);
        }
    }
}
