/*
 * Maps a TrainingStatus to a colour, a localized label, a title or a boolean test, chosen by a
 * case-insensitive parameter key. The training converter also feeds it "isRegistered",
 * "isWaitingRegister" and "isWaitingApproval", derived from its own keys. Values of other types,
 * unmatched keys and statuses outside the three handled ones all give null.
 */
using System;
using System.Globalization;
using LMS.App.Domain.Enum.Training;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Training
{
    public class TrainingStatusValueConverter : IValueConverter
    {
        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type check ensures the unboxing cast below succeeds; null and other types skip
            // straight to the final null.
            if (value != null && value is TrainingStatus)
            {
                TrainingStatus trainingStatus = (TrainingStatus)value;

                if (parameter.ToString().ToLower() == "color".ToLower())
                {
                    // Only Registered, WaitingApproval and WaitingRegister have colours. Any other
                    // status falls out of the switch and, since no later key equals "color",
                    // returns null.
                    switch (trainingStatus)
                    {
                        case TrainingStatus.Registered:
                            return Color.FromHex("#545454");
                        case TrainingStatus.WaitingApproval:
                            return Color.FromHex("#3D8ADE");
                        case TrainingStatus.WaitingRegister:
                            return Color.FromHex("#B61173");
                    }
                }

                // Each "is" key compares against exactly one status, so for a handled status
                // exactly one of the three is true.
                if (parameter.ToString().ToLower() == "isRegistered".ToLower())
                {
                    return trainingStatus == TrainingStatus.Registered;
                }

                if (parameter.ToString().ToLower() == "isWaitingApproval".ToLower())
                {
                    return trainingStatus == TrainingStatus.WaitingApproval;
                }

                if (parameter.ToString().ToLower() == "isWaitingRegister".ToLower())
                {
                    return trainingStatus == TrainingStatus.WaitingRegister;
                }

                // The label lookup covers the same three statuses as the colour switch.
                if (parameter.ToString().ToLower() == "text".ToLower())
                {
                    switch (trainingStatus)
                    {
                        case TrainingStatus.Registered:
                            return I18N.Expressions.ModelTrainingStatusRegistered;
                        case TrainingStatus.WaitingApproval:
                            return I18N.Expressions.ModelTrainingStatusWaitingApproval;
                        case TrainingStatus.WaitingRegister:
                            return I18N.Expressions.ModelTrainingStatusWaitingRegister;
                    }
                }

                // Returned for any TrainingStatus value, whichever one it is.
                if (parameter.ToString().ToLower() == "title".ToLower())
                {
                    return I18N.Expressions.ModelTrainingStatus;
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
