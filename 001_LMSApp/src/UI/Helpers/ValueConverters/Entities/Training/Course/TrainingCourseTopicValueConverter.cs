/*
 * Produces the "available since" and "available until" texts for a course topic. A set date is
 * shown in local time, and when no date is set the topic's availability status is turned into
 * localized text by the enum converter this class owns. Unknown values or keys return null.
 */
using System;
using System.Globalization;
using LMS.App.DTO.Training.Course;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Training.Course
{
    public class TrainingCourseTopicValueConverter : IValueConverter
    {
        #region [ Properties ]

        /// <summary>
        /// Created once per instance and reused for every fallback lookup; it is only ever called
        /// with the "text" key.
        /// </summary>
        protected readonly Enums.Training.Course.TrainingCourseTopicAvailabilityStatusValueConverter _trainingCourseTopicAvailabilityStatusValueConverter;

        #endregion

        #region [ Constructors ]

        public TrainingCourseTopicValueConverter()
        {
            this._trainingCourseTopicAvailabilityStatusValueConverter = new Enums.Training.Course.TrainingCourseTopicAvailabilityStatusValueConverter();
        }

        #endregion

        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                TrainingCourseTopicDTO trainingCourseTopicDTO = value as TrainingCourseTopicDTO;

                if (trainingCourseTopicDTO != null)
                {
                    if (parameter.ToString().ToLower() == "availableSinceText".ToLower())
                    {
                        // The date is checked first, so a topic that has a date never shows its
                        // status text. The date uses the parameterless ToString, which formats
                        // with the current thread culture rather than the culture argument.
                        if (trainingCourseTopicDTO.StartedOn != null)
                        {
                            return trainingCourseTopicDTO.StartedOn.Value.ToLocalTime().ToString();
                        }

                        // ?.ToString() passes null through when the status has no text mapping, so
                        // the label gets null instead of an exception.
                        return this._trainingCourseTopicAvailabilityStatusValueConverter.Convert(trainingCourseTopicDTO.StartedOnStatusTopic, targetType, "text", culture)?.ToString();
                    }

                    if (parameter.ToString().ToLower() == "availableUntilText".ToLower())
                    {
                        if (trainingCourseTopicDTO.FinishedOn != null)
                        {
                            return trainingCourseTopicDTO.FinishedOn.Value.ToLocalTime().ToString();
                        }

                        return this._trainingCourseTopicAvailabilityStatusValueConverter.Convert(trainingCourseTopicDTO.FinishedOnStatusTopic, targetType, "text", culture)?.ToString();
                    }
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

    }
}
