/*
 * Maps an informal trail item type to an icon name, bare for the "icon" key or wrapped in double
 * brackets for "faIcon". The trail item converter reaches it for informal items, using keys
 * derived from "typeIcon" and "faTypeIcon".
 */
using System;
using System.Globalization;
using LMS.App.Domain.Enum.Training.Trail;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Enums.Training.Trail
{
    public class TrainingTrailItemInformalTypeValueConverter : IValueConverter
    {
        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is TrainingTrailItemInformalType)
            {
                TrainingTrailItemInformalType trainingTrailItemInformalType = (TrainingTrailItemInformalType)value;

                // Keys are matched case-insensitively, so "FAICON" also selects the bracketed
                // form.
                if (parameter.ToString().ToLower() == "icon".ToLower() || parameter.ToString().ToLower() == "faIcon".ToLower())
                {
                    string pattern = parameter.ToString().ToLower() == "faIcon".ToLower() ? "[[{0}]]" : "{0}";

                    // Four types are mapped; for example, Book with "faIcon" gives "[[fa-book]]".
                    // Any other informal type leaves the switch and returns null.
                    switch (trainingTrailItemInformalType)
                    {
                        case TrainingTrailItemInformalType.Link:
                            return string.Format(pattern, "fa-link");
                        case TrainingTrailItemInformalType.Book:
                            return string.Format(pattern, "fa-book");
                        case TrainingTrailItemInformalType.Visitation:
                            return string.Format(pattern, "fa-map-marker");
                        case TrainingTrailItemInformalType.Video:
                            return string.Format(pattern, "fa-file-video-o");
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
