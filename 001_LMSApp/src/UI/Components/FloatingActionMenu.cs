/*
 * A floating action menu described as data: a collection of FloatingActionButton entries, a detail
 * text and a color, all bindable. The view does not open, close or report its own state; that goes
 * through three delegate properties that start out null and must be assigned before any code calls
 * them. Every setter skips an assignment equal to the current value.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class FloatingActionMenu : View
    {
        public static readonly BindableProperty ChildrenProperty = BindableProperty.Create(nameof(Children), typeof(ObservableCollection<FloatingActionButton>), typeof(FloatingActionMenu), null, BindingMode.OneWay);
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(FloatingActionMenu), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(FloatingActionMenu), Color.Blue, BindingMode.OneWay);

        /// <summary>
        /// The animate parameter defaults to true, so Show() and Hide() animate unless they are
        /// called with false.
        /// </summary>
        public delegate void ShowHideDelegate(bool animate = true);

        public delegate bool GetOpen();

        /// <summary>
        /// These backing fields live directly on the instance rather than in the bindable store. As
        /// a result, bindings and styles cannot target these three, and they change only through
        /// their properties.
        /// </summary>
        ShowHideDelegate show;
        ShowHideDelegate hide;
        GetOpen isOpened;

        public FloatingActionMenu()
        {
            // This gives each menu its own empty collection. The bindable default is null, so
            // without this line Children would be null and adding buttons to it would throw.
            Children = new ObservableCollection<FloatingActionButton>();
        }

        public FloatingActionMenu.ShowHideDelegate Show
        {
            get
            {
                return show;
            }

            set
            {
                // Delegate equality matches the same target and method, so reassigning an
                // equivalent delegate raises no notification.
                if (Equals(show, value))
                    return;

                show = value;
                OnPropertyChanged();
            }
        }

        public FloatingActionMenu.ShowHideDelegate Hide
        {
            get
            {
                return hide;
            }

            set
            {
                if (Equals(hide, value))
                    return;

                hide = value;
                OnPropertyChanged();

            }
        }

        public FloatingActionMenu.GetOpen IsOpened
        {
            get
            {
                return isOpened;
            }

            set
            {
                if (Equals(isOpened, value))
                    return;

                isOpened = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<FloatingActionButton> Children
        {
            get { return (ObservableCollection<FloatingActionButton>)GetValue(ChildrenProperty); }
            set
            {
                if (Equals(Children, value))
                    return;

                SetValue(ChildrenProperty, value);
                OnPropertyChanged();
            }
        }

        public string Detail
        {
            get { return (string)GetValue(DetailProperty); }
            set
            {
                if (Detail == value)
                    return;

                SetValue(DetailProperty, value);
                OnPropertyChanged();
            }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set
            {
                if (Color == value)
                    return;

                SetValue(ColorProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
