/*
 * Holds one step of a training trail: an id, a name, a numeric progress value, a
 * TrainingProgressStatus and the count of items in the step.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Enum.Training;

namespace LMS.App.DTO.Training.Trail
{
    public class TrainingTrailStepDTO : INotifyPropertyChanged
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Progress is a double, and the status is an enum, unlike the string status on course
        /// topics.
        /// </summary>
        public double Progress { get; set; }

        public TrainingProgressStatus ProgressStatus { get; set; }

        public int TotalItems { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
