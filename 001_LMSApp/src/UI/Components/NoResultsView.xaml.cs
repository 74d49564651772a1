/*
 * Code-behind for a XAML view compiled ahead of time; the constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoResultsView : ContentView
    {
        public NoResultsView()
        {
            InitializeComponent();
        }
    }
}
