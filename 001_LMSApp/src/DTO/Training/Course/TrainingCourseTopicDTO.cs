/*
 * Describes one entry of TrainingCourseDTO.Topics: its id and name, whether it has children,
 * whether it is accessible, its progress status, start and finish data, access time and access
 * count.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Enum.Training.Course;

namespace LMS.App.DTO.Training.Course
{
    public class TrainingCourseTopicDTO : INotifyPropertyChanged
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool HasChild { get; set; }

        public bool IsAccessible { get; set; }

        public string ProgressStatus { get; set; }

        /// <summary>
        /// StartedOn and FinishedOn are nullable, and each is followed by its own availability
        /// status.
        /// </summary>
        public DateTime? StartedOn { get; set; }

        public TrainingCourseTopicAvailabilityStatus StartedOnStatusTopic { get; set; }

        public DateTime? FinishedOn { get; set; }

        public TrainingCourseTopicAvailabilityStatus FinishedOnStatusTopic { get; set; }

        /// <summary>
        /// AccessTime is a string rather than a TimeSpan, so it is carried as given.
        /// </summary>
        public string AccessTime { get; set; }

        public int AccessCount { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
