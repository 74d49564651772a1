/*
 * A view that holds a whole Page in a bindable Content property. The property defaults to null,
 * and its setter ignores reassigning the same page.
 */
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class FragmentPage : Xamarin.Forms.View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(ContentProperty), typeof(Page), typeof(FragmentPage), null, BindingMode.OneWay);

        public Page Content
        {
            get { return (Page)GetValue(ContentProperty); }
            set
            {
                if (Equals(Content, value))
                    return;

                SetValue(ContentProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
