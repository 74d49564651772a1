/*
 * Maps a course topic availability status to the localized text shown in place of a topic date.
 * Only the "text" key is handled, compared case-insensitively. The topic converter calls it when a
 * topic has no start or finish date, and statuses without a case, values of other types and other
 * keys give null.
 */
using System;
using System.Globalization;
using LMS.App.Domain.Enum.Training.Course;
using LMS.App.UI.I18N;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Enums.Training.Course
{
    public class TrainingCourseTopicAvailabilityStatusValueConverter : IValueConverter
    {
        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only boxed TrainingCourseTopicAvailabilityStatus values pass, so the cast below
            // cannot throw.
            if (value != null && value is TrainingCourseTopicAvailabilityStatus)
            {
                TrainingCourseTopicAvailabilityStatus trainingCourseTopicAvailabilityStatus = (TrainingCourseTopicAvailabilityStatus)value;

                if (parameter.ToString().ToLower() == "text".ToLower())
                {
                    // Nine statuses are handled, each mapped to one localized expression except
                    // Hyphen; a value outside them leaves the switch and returns null.
                    switch (trainingCourseTopicAvailabilityStatus)
                    {
                        case TrainingCourseTopicAvailabilityStatus.NotRestricted:
                            return Expressions.TrainingCourseTopicAvailabilityStatusNotRestricted;
                        case TrainingCourseTopicAvailabilityStatus.DefinedByTutor:
                            return Expressions.TrainingCourseTopicAvailabilityStatusDefinedByTutor;
                        // Hyphen is the only case that returns a literal instead of a localized
                        // expression, so " - " appears the same in every language.
                        case TrainingCourseTopicAvailabilityStatus.Hyphen:
                            return " - ";
                        case TrainingCourseTopicAvailabilityStatus.NotApprovedInTest:
                            return Expressions.TrainingCourseTopicAvailabilityStatusNotApprovedInTest;
                        case TrainingCourseTopicAvailabilityStatus.ApprovedInTest:
                            return Expressions.TrainingCourseTopicAvailabilityStatusApprovedInTest;
                        case TrainingCourseTopicAvailabilityStatus.Concluded:
                            return Expressions.TrainingCourseTopicAvailabilityStatusConcluded;
                        case TrainingCourseTopicAvailabilityStatus.Present:
                            return Expressions.TrainingCourseTopicAvailabilityStatusPresent;
                        case TrainingCourseTopicAvailabilityStatus.Marked:
                            return Expressions.TrainingCourseTopicAvailabilityStatusMarked;
                        case TrainingCourseTopicAvailabilityStatus.ViewFinishedTest:
                            return Expressions.TrainingCourseTopicAvailabilityStatusViewFinishedTest;
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// No backward conversion is offered; it always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

    }
}
