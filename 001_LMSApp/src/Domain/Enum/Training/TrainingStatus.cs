/*
 * Training statuses with non-consecutive values: 2, 6 and 4.
 */
namespace LMS.App.Domain.Enum.Training
{
    public enum TrainingStatus
    {
        Registered = 2,
        WaitingRegister = 6,
        WaitingApproval = 4
    }
}
