using LMS.App.Domain.Enum.Training;
using LMS.App.Domain.Enum.Training.Trail;
using LMS.App.DTO.Training;
using LMS.App.DTO.Training.Trail;
using LMS.App.UI.Helpers.ValueConverters.Entities.Training;
using LMS.App.UI.Helpers.ValueConverters.Entities.Training.Trail;
using Xunit;

namespace LMS.App.Tests.UI
{
    /// <summary>
    /// The keys the training converters hand on to the enum converters: a training's status and a
    /// trail item's type icon.
    /// </summary>
    public class TrainingValueConverterTests
    {
        [Fact]
        public void StatusKeysOfATrainingAnswerForItsStatus()
        {
            var converter = new TrainingValueConverter();
            var training = new TrainingDTO { Status = TrainingStatus.WaitingRegister };

            // A status key is "isStatus" followed by a status name, and it answers true for the
            // training's own status.
            Assert.Equal(true, converter.Convert(training, typeof(bool), "isStatusWaitingRegister", null));
            // A key naming another status gives false rather than null or an error.
            Assert.Equal(false, converter.Convert(training, typeof(bool), "isStatusWaitingApproval", null));
        }

        [Fact]
        public void TypeIconOfATrailItemIsTheBareIcon()
        {
            var converter = new TrainingTrailItemValueConverter();
            var item = new TrainingTrailItemDTO { Type = TrainingTrailStepItemType.Course };

            Assert.Equal("fa-laptop", converter.Convert(item, typeof(string), "typeIcon", null));
            // The "fa" key wraps the same icon in double brackets, while "typeIcon" returns it
            // bare.
            Assert.Equal("[[fa-laptop]]", converter.Convert(item, typeof(string), "faTypeIcon", null));
        }
    }
}
