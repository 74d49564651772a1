/*
 * Code-behind for the informal trail item page, which builds its compiled XAML layout when
 * constructed and adds no further logic.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Training.Trail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingTrailItemInformalPage : BaseVMContentPage
    {
        public TrainingTrailItemInformalPage()
        {
            InitializeComponent();
        }
    }
}
