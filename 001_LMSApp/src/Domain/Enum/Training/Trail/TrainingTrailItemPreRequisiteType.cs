/*
 * Prerequisite kinds: Approved 0, Concluded 1 and Both 2.
 */
namespace LMS.App.Domain.Enum.Training.Trail
{
    public enum TrainingTrailItemPreRequisiteType
    {
        Approved = 0,
        Concluded = 1,
        Both = 2
    }
}
