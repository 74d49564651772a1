/*
 * Trail step item kinds explicitly numbered 1 to 10, so the value 0 matches no member.
 */
namespace LMS.App.Domain.Enum.Training.Trail
{
    public enum TrainingTrailStepItemType
    {
        Course = 1,

        Test = 2,

        InformalItem = 3,

        Feedback = 4,

        Eventials = 5,

        Media = 6,

        LTIResourse = 7,

        LiveTransmission = 8,

        ComplementaryItem = 9,

        Work = 10,
    }
}
