/*
 * Code-behind for the training category filter page, which builds its compiled XAML layout when
 * constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Training
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingFilterCategoryPage : BaseVMContentPage
    {
        public TrainingFilterCategoryPage()
        {
            InitializeComponent();
        }
    }
}
