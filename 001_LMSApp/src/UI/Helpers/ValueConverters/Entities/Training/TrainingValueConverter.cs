/*
 * Exposes one bound TrainingDTO to many view elements through a parameter key: boolean flags,
 * progress and status texts and colours, star-rating icon text, availability text, and
 * RelativeLayout constraints for a progress bar and a floating box. Status-related keys are
 * delegated to the two status converters built in the constructor, sometimes after rewriting the
 * key into theirs. Keys are matched case-insensitively and tried in order, and a value that is not
 * a TrainingDTO or a key that matches nothing yields null.
 */
using System;
using System.Globalization;
using System.Linq;
using LMS.App.Domain.Enum.Training;
using LMS.App.DTO.Training;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Training
{
    public class TrainingValueConverter : IValueConverter
    {
        #region [ Properties ]

        /// <summary>
        /// Reused for every progress key; it receives "text", "color", or an "is..." key with
        /// "ProgressStatus" stripped out.
        /// </summary>
        protected readonly TrainingProgressStatusValueConverter _trainingProgressStatusValueConverter;

        protected readonly TrainingStatusValueConverter _trainingStatusValueConverter;

        #endregion

        #region [ Constructors ]

        public TrainingValueConverter()
        {
            this._trainingProgressStatusValueConverter = new TrainingProgressStatusValueConverter();
            this._trainingStatusValueConverter = new TrainingStatusValueConverter();
        }

        #endregion

        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                TrainingDTO training =  value as TrainingDTO;

                if (training != null)
                {
                    // True only when the training is not accessible and prerequisites are still
                    // pending, so an accessible training is never reported as waiting, whatever
                    // its prerequisites.
                    if (parameter.ToString().ToLower() == "isWaitingPrerequisites".ToLower())
                    {
                        return !training.IsAccessible && training.HasPendingPrerequisites;
                    }

                    if (parameter.ToString().ToLower() == "isWaitingRegister".ToLower())
                    {
                        return training.Status == Domain.Enum.Training.TrainingStatus.WaitingRegister;
                    }

                    if (parameter.ToString().ToLower() == "isWaitingApproval".ToLower())
                    {
                        return training.Status == Domain.Enum.Training.TrainingStatus.WaitingApproval;
                    }

                    // Matches the key as spelled "isAcessible" and returns IsAccessible unchanged.
                    if (parameter.ToString().ToLower() == "isAcessible".ToLower())
                    {
                        return training.IsAccessible;
                    }
                    if (new string[] {
                        "isStatusRegistered",
                        "isStatusWaitingRegister",
                        "isStatusWaitingApproval"
                    }.Any(x => x.ToLower() == parameter.ToString().ToLower()))
                    {
                        // Removing "Status" gives "isRegistered", "isWaitingRegister" or
                        // "isWaitingApproval", the status converter's keys. Replace is
                        // case-sensitive, so the parameter must keep the capital S.
                        return this._trainingStatusValueConverter.Convert(training.Status, targetType, parameter.ToString().Replace("Status", ""), culture);
                    }

                    // As with the status keys above, the rewrite removes "ProgressStatus", so
                    // "isProgressStatusCompleted" becomes "isCompleted", the key the progress
                    // converter expects.
                    if (new string[] {
                        "isProgressStatusNotStarted",
                        "isProgressStatusInProgress",
                        "isProgressStatusNotCompleted",
                        "isProgressStatusCompleted",
                        "isProgressStatusApproved",
                        "isProgressStatusFailed"
                    }.Any(x => x.ToLower() == parameter.ToString().ToLower()))
                    {
                        return this._trainingProgressStatusValueConverter.Convert(training.ProgressStatus, targetType, parameter.ToString().Replace("ProgressStatus", ""), culture);
                    }

                    // InProgress and Completed show the numeric progress, so Progress 40 gives
                    // "40%"; every other status shows its localized label from the progress
                    // converter.
                    if (parameter.ToString().ToLower() == "progressStatusText".ToLower())
                    {
                        switch (training.ProgressStatus)
                        {
                            case TrainingProgressStatus.InProgress:
                            case TrainingProgressStatus.Completed:
                                return $"{training.Progress}%";
                            default:
                                return this._trainingProgressStatusValueConverter.Convert(training.ProgressStatus, targetType, "text", culture);
                        }
                    }

                    // Always returns the label, even for InProgress and Completed, where
                    // progressStatusText shows a percentage instead.
                    if (parameter.ToString().ToLower() == "enumProgressStatusText".ToLower())
                    {
                        return this._trainingProgressStatusValueConverter.Convert(training.ProgressStatus, targetType, "text", culture);
                    }

                    if (parameter.ToString().ToLower() == "progressStatusColor".ToLower())
                    {
                        return this._trainingProgressStatusValueConverter.Convert(training.ProgressStatus, targetType, "color", culture);
                    }

                    // The layout evaluates the constraint with the parent's current width, and the
                    // lambda reads training.Progress at that time. For a 300-wide parent and
                    // Progress 40, the bar is 300 * 40 / 100 = 120 wide. Other statuses return
                    // null and get no constraint.
                    if (parameter.ToString().ToLower() == "progressStatusBarWidthConstraint".ToLower())
                    {
                        switch (training.ProgressStatus)
                        {
                            case TrainingProgressStatus.Completed:
                            case TrainingProgressStatus.InProgress:
                                return Constraint.RelativeToParent((parent) =>
                                {
                                    return (parent.Width * training.Progress / 100);
                                });
                            default:
                                return null;
                        }
                    }

                    // The box always takes a quarter of the parent's width, which is why its X
                    // below is limited to the remaining three quarters.
                    if (parameter.ToString().ToLower() == "progressStatusFloatingBoxWidthConstraint".ToLower())
                    {
                        switch (training.ProgressStatus)
                        {
                            case TrainingProgressStatus.Completed:
                            case TrainingProgressStatus.InProgress:
                                return Constraint.RelativeToParent((x) =>
                                {
                                    return (x.Width * 0.25);
                                });
                            default:
                                return null;
                        }
                    }

                    // Spreads the box's left edge over 0 to 75% of the width. For width 400 and
                    // Progress 40, X = 300 * 0.4 = 120, and at Progress 100, X = 300, so the box's
                    // right edge meets the parent's. The 100d keeps the division in floating
                    // point.
                    if (parameter.ToString().ToLower() == "progressStatusFloatingBoxXConstraint".ToLower())
                    {
                        switch (training.ProgressStatus)
                        {
                            case TrainingProgressStatus.Completed:
                            case TrainingProgressStatus.InProgress:
                                return Constraint.RelativeToParent((parent) =>
                                {
                                    return ((parent.Width * 0.75) * (training.Progress / 100d));
                                });
                            default:
                                return null;
                        }
                    }

                    if (parameter.ToString().ToLower() == "ratingText".ToLower())
                    {
                        // Builds star icons from Rating: one full star per whole unit, one half
                        // star for any fractional part, and empty stars for the rest. Rating 3.5
                        // gives three full, one half and one empty; 4.2 gives four full and one
                        // half, since any fraction above zero counts as a half.
                        string resultado = "";
                        double truncate = Math.Truncate(training.Rating);

                        for (int i = 0; i < truncate; i++)
                            resultado += "[[fa-star]]";

                        Boolean half = (training.Rating - truncate) > 0;
                        if (half)
                            resultado += "[[fa-star-half-o]]";

                        // The number of empty stars still needed to reach five once the full and
                        // half stars are counted.
                        double restante = 5 - truncate - (half ? 1 : 0);
                        for (int i = 0; i < restante; i++)
                            resultado += "[[fa-star-o]]";

                        return resultado;
                    }

                    // Dates use the short date pattern "d" of the converter's culture argument.
                    // With both dates set, the since-until format gets both; with only one set,
                    // only that one is shown; with neither, PageTrainingAvailabilityAlways is
                    // returned.
                    if (parameter.ToString().ToLower() == "availabilityText".ToLower())
                    {
                        if (training.StartedOn != null && training.FinishedOn != null)
                        {
                            return string.Format(I18N.Expressions.PageTrainingAvailabilitySinceUntil, training.StartedOn.Value.ToString("d", culture), training.FinishedOn.Value.ToString("d", culture));
                        }

                        if (training.StartedOn != null)
                        {
                            return string.Format(I18N.Expressions.PageTrainingAvailabilitySince, training.StartedOn.Value.ToString("d", culture));
                        }

                        if (training.FinishedOn != null)
                        {
                            return string.Format(I18N.Expressions.PageTrainingAvailabilityUntil, training.FinishedOn.Value.ToString("d", culture));
                        }

                        return I18N.Expressions.PageTrainingAvailabilityAlways;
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
