/*
 * Code-behind for the course detail page, which builds its compiled XAML layout when constructed.
 */
using LMS.App.UI.Views.Base;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Training.Course
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseDetailPage : BaseVMContentPage
    {
        public CourseDetailPage()
        {
            InitializeComponent();
        }
    }
}
