using LMS.App.Domain.Enum.Training;
using LMS.App.DTO.Training;

namespace LMS.App.UI.Models.Training
{
    /// <summary>
    /// The filter of one training tab. It is filtering while any of its values is set.
    /// </summary>
    public class TrainingFilter
    {
        public bool IsFiltering => !string.IsNullOrEmpty(Text) || Category != null || Status != null || ProgressStatus != null;

        public string Text { get; set; }

        public TrainingCategoryDTO Category { get; set; }

        public TrainingStatus? Status { get; set; }

        public TrainingProgressStatus? ProgressStatus { get; set; }
    }
}
