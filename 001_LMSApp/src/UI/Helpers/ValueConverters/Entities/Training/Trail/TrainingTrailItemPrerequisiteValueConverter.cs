/*
 * Builds the status line for a trail item prerequisite by listing which required conditions are
 * still unmet. The prerequisite's Type decides which flags are checked, and the unmet ones are
 * joined with " / " as localized labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LMS.App.DTO.Training.Trail;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Training.Trail
{
    public class TrainingTrailItemPrerequisiteValueConverter : IValueConverter
    {
        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                TrainingTrailItemPreRequisiteDTO trainingTrailItemPreRequisiteDTO = value as TrainingTrailItemPreRequisiteDTO;

                if (trainingTrailItemPreRequisiteDTO != null)
                {
                    if (parameter.ToString().ToLower() == "statusText".ToLower())
                    {
                        // The list stays empty when every checked condition is met, so the result
                        // is then an empty string rather than null.
                        List<string> statuses = new List<string>();
                        // Type Both checks both Concluded and Approved, while Concluded or
                        // Approved alone checks only its own flag. For example, Type Both with
                        // Concluded true and Approved false yields only the Approved label.
                        if (trainingTrailItemPreRequisiteDTO.Type == Domain.Enum.Training.Trail.TrainingTrailItemPreRequisiteType.Both || trainingTrailItemPreRequisiteDTO.Type == Domain.Enum.Training.Trail.TrainingTrailItemPreRequisiteType.Concluded)
                        {
                            if (!trainingTrailItemPreRequisiteDTO.Concluded)
                            {
                                statuses.Add(I18N.Expressions.ModelTrainingTrailItemPreRequisiteTypeConcluded);
                            }
                        }

                        if (trainingTrailItemPreRequisiteDTO.Type == Domain.Enum.Training.Trail.TrainingTrailItemPreRequisiteType.Both || trainingTrailItemPreRequisiteDTO.Type == Domain.Enum.Training.Trail.TrainingTrailItemPreRequisiteType.Approved)
                        {
                            if (!trainingTrailItemPreRequisiteDTO.Approved)
                            {
                                statuses.Add(I18N.Expressions.ModelTrainingTrailItemPreRequisiteTypeApproved);
                            }
                        }

                        // When both conditions are unmet under Type Both, the order is fixed: the
                        // Concluded label, then " / ", then the Approved label.
                        return string.Join(" / ", statuses);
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
