/*
 * Gives the icon name for a trail item from the "typeIcon" or "faTypeIcon" key, either bare or
 * wrapped in double brackets. Media items may carry their own icon in DigitalMediaAttr. Informal
 * items are handed to the informal-type converter and all others to the item-type converter, both
 * created once in the constructor.
 */
using System;
using System.Globalization;
using LMS.App.Domain.Enum.Training.Trail;
using LMS.App.DTO.Training.Trail;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Training.Trail
{
    public class TrainingTrailItemValueConverter : IValueConverter
    {
        #region [ Properties ]

        private readonly Enums.Training.Trail.TrainingTrailItemInformalTypeValueConverter _trainingTrailItemInformalTypeValueConverter;

        private readonly Enums.Training.Trail.TrainingTrailItemTypeValueConverter _trainingTrailItemTypeValueConverter;

        #endregion

        #region [ Constructors ]

        public TrainingTrailItemValueConverter()
        {
            this._trainingTrailItemInformalTypeValueConverter = new Enums.Training.Trail.TrainingTrailItemInformalTypeValueConverter();
            this._trainingTrailItemTypeValueConverter = new Enums.Training.Trail.TrainingTrailItemTypeValueConverter();
        }

        #endregion

        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                TrainingTrailItemDTO trainingTrailItemDTO = value as TrainingTrailItemDTO;

                if (trainingTrailItemDTO != null)
                {
                    if (parameter.ToString().ToLower() == "typeIcon".ToLower() || parameter.ToString().ToLower() == "faTypeIcon".ToLower())
                    {
                        // Both keys share one path and differ only in the wrapping, so a media
                        // icon "x" becomes "[[x]]" for faTypeIcon and stays "x" for typeIcon.
                        string pattern = parameter.ToString().ToLower() == "faTypeIcon".ToLower() ? "[[{0}]]" : "{0}";
                        // "faTypeIcon" becomes "faicon" and "typeIcon" becomes "icon", which are
                        // the keys the enum converters expect (compared case-insensitively).
                        string parameterString = parameter.ToString().ToLower().Replace("type", string.Empty);

                        // A media item with a null DigitalMediaAttr, or without an "icon" entry,
                        // falls through to the item-type converter and gets that converter's Media
                        // icon.
                        if (trainingTrailItemDTO.Type == TrainingTrailStepItemType.Media)
                        {
                            if (trainingTrailItemDTO.DigitalMediaAttr?.ContainsKey("icon") ?? false)
                            {
                                return string.Format(pattern, trainingTrailItemDTO.DigitalMediaAttr["icon"]);
                            }
                        }

                        // Informal items return whatever the informal converter gives, including
                        // null for an informal type it does not map; they never fall back to the
                        // generic InformalItem icon.
                        if (trainingTrailItemDTO.Type == TrainingTrailStepItemType.InformalItem)
                        {
                            return this._trainingTrailItemInformalTypeValueConverter.Convert(trainingTrailItemDTO.InformalItemType, targetType, parameterString, culture);
                        }

                        // Reached for every item type other than InformalItem, and for media items
                        // that have no icon of their own.
                        return this._trainingTrailItemTypeValueConverter.Convert(trainingTrailItemDTO.Type, targetType, parameterString, culture);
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
