/*
 * Progress states explicitly numbered 1 to 8; the value 0 matches no member.
 */
namespace LMS.App.Domain.Enum.Training
{
    public enum TrainingProgressStatus
    {
        WaitingRegister = 1,
        WaitingApproval = 2,
        Approved = 3,
        Completed = 4,
        NotCompleted = 5,

        NotStarted = 6,

        InProgress = 7,

        Failed = 8
    }
}
