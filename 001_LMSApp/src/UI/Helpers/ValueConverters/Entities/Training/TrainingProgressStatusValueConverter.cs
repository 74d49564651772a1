/*
 * Turns a TrainingProgressStatus into what views bind to, selected by a case-insensitive parameter
 * key: a colour, a localized label, a title or a boolean test. Keys are tried one after another,
 * and a key that finds no case for the status drops through to the final null. The training
 * converter calls this with keys it derives from its own ("text", "color", "isNotStarted" and so
 * on), so these key names must stay in step with those.
 */
using System;
using System.Globalization;
using LMS.App.Domain.Enum.Training;
using LMS.App.UI.I18N;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Training
{
    public class TrainingProgressStatusValueConverter : IValueConverter
    {
        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test rejects other enums and boxed integers, so the cast below cannot
            // throw; any other value gives null.
            if (value != null && value is TrainingProgressStatus)
            {
                TrainingProgressStatus trainingProgressStatus = (TrainingProgressStatus)value;

                if (parameter.ToString().ToLower() == "color".ToLower())
                {
                    // WaitingRegister and WaitingApproval share the NotStarted colour, and
                    // Approved shares the Completed colour. A status outside these cases leaves
                    // the switch and, since no later key equals "color", ends at null.
                    switch (trainingProgressStatus)
                    {
                        case TrainingProgressStatus.WaitingRegister:
                        case TrainingProgressStatus.WaitingApproval:
                        case TrainingProgressStatus.NotStarted:
                            return Color.FromHex("#545454");
                        case TrainingProgressStatus.InProgress:
                            return Color.FromHex("#3D8ADE");
                        case TrainingProgressStatus.NotCompleted:
                            return Color.FromHex("#B61173");
                        case TrainingProgressStatus.Approved:
                        case TrainingProgressStatus.Completed:
                            return Color.FromHex("#1C9959");
                        case TrainingProgressStatus.Failed:
                            return Color.FromHex("#DA1F26");
                    }
                }

                // Counts both waiting states as not started, matching how the colour and text
                // switches group them.
                if (parameter.ToString().ToLower() == "isNotStarted".ToLower())
                {
                    return trainingProgressStatus == TrainingProgressStatus.NotStarted || trainingProgressStatus == TrainingProgressStatus.WaitingRegister || trainingProgressStatus == TrainingProgressStatus.WaitingApproval;
                }

                // Each of the remaining "is" keys compares against exactly one status.
                if (parameter.ToString().ToLower() == "isInProgress".ToLower())
                {
                    return trainingProgressStatus == TrainingProgressStatus.InProgress;
                }

                if (parameter.ToString().ToLower() == "isNotCompleted".ToLower())
                {
                    return trainingProgressStatus == TrainingProgressStatus.NotCompleted;
                }

                // Completed and Approved are tested separately here even though they share a
                // colour.
                if (parameter.ToString().ToLower() == "isCompleted".ToLower())
                {
                    return trainingProgressStatus == TrainingProgressStatus.Completed;
                }

                if (parameter.ToString().ToLower() == "isApproved".ToLower())
                {
                    return trainingProgressStatus == TrainingProgressStatus.Approved;
                }

                if (parameter.ToString().ToLower() == "isFailed".ToLower())
                {
                    return trainingProgressStatus == TrainingProgressStatus.Failed;
                }

                // Each status has its own label except the two waiting states, which reuse the
                // NotStarted label.
                if (parameter.ToString().ToLower() == "text".ToLower())
                {
                    switch (trainingProgressStatus)
                    {
                        case TrainingProgressStatus.WaitingRegister:
                        case TrainingProgressStatus.WaitingApproval:
                        case TrainingProgressStatus.NotStarted:
                            return Expressions.ModelTrainingProgressStatusNotStarted;
                        case TrainingProgressStatus.InProgress:
                            return Expressions.ModelTrainingProgressStatusInProgress;
                        case TrainingProgressStatus.NotCompleted:
                            return Expressions.ModelTrainingProgressStatusNotCompleted;
                        case TrainingProgressStatus.Completed:
                            return Expressions.ModelTrainingProgressStatusCompleted;
                        case TrainingProgressStatus.Approved:
                            return Expressions.ModelTrainingProgressStatusApproved;
                        case TrainingProgressStatus.Failed:
                            return Expressions.ModelTrainingProgressStatusFailed;
                    }
                }

                // The title does not depend on which status is bound, but it is still only
                // returned when the value is a TrainingProgressStatus.
                if (parameter.ToString().ToLower() == "title".ToLower())
                {
                    return Expressions.ModelTrainingProgressStatus;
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
