/*
 * Topic availability states with explicit values 0 to 9, None being 0, so the numbers stay fixed
 * even if members are reordered.
 */
namespace LMS.App.Domain.Enum.Training.Course
{
    public enum TrainingCourseTopicAvailabilityStatus
    {
        None = 0,
        NotRestricted = 1,
        DefinedByTutor = 2,
        Hyphen = 3,
        NotApprovedInTest = 4,
        ApprovedInTest = 5,
        Concluded = 6,
        Present = 7,
        Marked = 8,
        ViewFinishedTest = 9
    }
}
