/*
 * Maps a trail step item type to an icon name, bare for the "icon" key or in double brackets for
 * "faIcon", with both keys matched case-insensitively. The trail item converter uses it for every
 * item except informal ones and media items that carry their own icon. Values that are not a
 * TrainingTrailStepItemType, other keys and unmapped types give null.
 */
using System;
using System.Globalization;
using LMS.App.Domain.Enum.Training.Trail;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Enums.Training.Trail
{
    public class TrainingTrailItemTypeValueConverter : IValueConverter
    {
        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is TrainingTrailStepItemType)
            {
                TrainingTrailStepItemType trainingTrailStepItemType = (TrainingTrailStepItemType)value;

                if (parameter.ToString().ToLower() == "icon".ToLower() || parameter.ToString().ToLower() == "faIcon".ToLower())
                {
                    // The key only decides the wrapping, so Test gives "fa-file-text" for "icon"
                    // and "[[fa-file-text]]" for "faIcon".
                    string pattern = parameter.ToString().ToLower() == "faIcon".ToLower() ? "[[{0}]]" : "{0}";

                    // Ten item types are mapped, each to one name. The trail item converter never
                    // passes InformalItem here, since it sends those items to the informal-type
                    // converter.
                    switch (trainingTrailStepItemType)
                    {
                        case TrainingTrailStepItemType.Course:
                            return string.Format(pattern, "fa-laptop");
                        case TrainingTrailStepItemType.Test:
                            return string.Format(pattern, "fa-file-text");
                        case TrainingTrailStepItemType.InformalItem:
                            return string.Format(pattern, "fa-link");
                        case TrainingTrailStepItemType.Feedback:
                            return string.Format(pattern, "fa-refresh");
                        case TrainingTrailStepItemType.Eventials:
                            return string.Format(pattern, "fa-play");
                        // This is the icon media items receive through the trail item converter
                        // when they have no icon of their own.
                        case TrainingTrailStepItemType.Media:
                            return string.Format(pattern, "fa-film");
                        case TrainingTrailStepItemType.LTIResourse:
                            return string.Format(pattern, "fa-cloud");
                        case TrainingTrailStepItemType.LiveTransmission:
                            return string.Format(pattern, "fa-camera");
                        case TrainingTrailStepItemType.ComplementaryItem:
                            return string.Format(pattern, "fa-plus");
                        case TrainingTrailStepItemType.Work:
                            return string.Format(pattern, "fa-file");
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
