/*
 * Informal item kinds numbered 1 to 4; the value 0 matches no member.
 */
namespace LMS.App.Domain.Enum.Training.Trail
{
    public enum TrainingTrailItemInformalType
    {
        Link = 1,

        Book = 2,

        Visitation = 3,

        Video = 4
    }
}
