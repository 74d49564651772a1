/*
 * Extends TrainingDTO with course data: a pre-inscription type, a waiting-queue flag, a classroom
 * URL, topics and prerequisites. It derives HasPendingPrerequisites from the prerequisites.
 */
using System.Collections.Generic;
using System.Linq;
using LMS.App.Domain.Enum.Training.Course;

namespace LMS.App.DTO.Training.Course
{
    public class TrainingCourseDTO : TrainingDTO
    {
        public string PreInscriptionType { get; set; }

        public bool IsWaitingQueue { get; set; }

        public string ClassroomUrl { get; set; }

        public IEnumerable<TrainingCourseTopicDTO> Topics { get; set; }

        public IEnumerable<TrainingCoursePrerequisiteDTO> Prerequisites { get; set; }

        /// <summary>
        /// A null list yields null, which GetValueOrDefault turns into false; an empty list gives
        /// false, and one item gives true.
        /// </summary>
        public override bool HasPendingPrerequisites =>
            (Prerequisites?.Any()).GetValueOrDefault();
    }
}
