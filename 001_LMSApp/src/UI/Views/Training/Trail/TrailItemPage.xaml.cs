/*
 * Builds the trail item page from compiled XAML and exposes its named fragmentPage element through
 * a read-only property, so other code can reach it.
 */
using LMS.App.UI.Components;
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Training.Trail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrailItemPage : BaseVMContentPage
    {
        public FragmentPage FragmentPage => fragmentPage;

        public TrailItemPage()
        {
            InitializeComponent();
        }
    }
}
