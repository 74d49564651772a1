/*
 * Training kinds: Presential 1, Online 2 and Trail 3.
 */
namespace LMS.App.Domain.Enum.Training
{
    public enum TrainingType
    {
        Presential = 1,
        Online = 2,
        Trail = 3
    }
}
