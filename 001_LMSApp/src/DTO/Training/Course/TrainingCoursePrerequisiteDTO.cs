/*
 * Holds one entry of TrainingCourseDTO.Prerequisites: an id, a name and its rules as a string.
 */
using System.ComponentModel;

namespace LMS.App.DTO.Training.Course
{
    public class TrainingCoursePrerequisiteDTO : INotifyPropertyChanged
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Rules { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
