/*
 * Code-behind for the training prerequisites page, which builds its compiled XAML layout when
 * constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Training
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingPrerequisitesPage : BaseVMContentPage
    {
        public TrainingPrerequisitesPage()
        {
            InitializeComponent();
        }
    }
}
