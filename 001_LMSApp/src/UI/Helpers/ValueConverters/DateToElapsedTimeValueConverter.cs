/*
 * Turns a bound DateTime into a relative-time label. It measures the gap to now on the same clock
 * kind as the input, then takes the first bucket that fits: just now, minutes under an hour, hours
 * under a day, then days. The singular and plural texts come from I18N.Expressions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters
{
    /// <summary>
    /// Turns a date into the localized time elapsed since it ("agora", "há 5 minutos", "há 2 dias"...).
    /// </summary>
    public class DateToElapsedTimeValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a DateTime, including null, becomes null here and shows no
            // text.
            DateTime? date = value as DateTime?;

            if (date == null)
            {
                return null;
            }

            // Utc dates are compared with UtcNow; Local and Unspecified dates are compared with
            // Now, so an Unspecified date counts as local time.
            TimeSpan elapsed = date.Value.Kind == DateTimeKind.Utc
                ? DateTime.UtcNow - date.Value
                : DateTime.Now - date.Value;

            // A future date gives a negative span, which is under one minute, so it also shows as
            // just now.
            if (elapsed.TotalMinutes < 1)
            {
                return I18N.Expressions.VCDateToElapsedTimeJustNow;
            }

            if (elapsed.TotalHours < 1)
            {
                // Truncated, not rounded: 59 min 59 s shows as 59 minutes.
                int minutes = (int)elapsed.TotalMinutes;
                return minutes == 1
                    ? I18N.Expressions.VCDateToElapsedTimeMinuteAgo
                    : string.Format(I18N.Expressions.VCDateToElapsedTimeMinutesAgo, minutes);
            }

            if (elapsed.TotalDays < 1)
            {
                // Truncated: 1 h 59 min gives 1 and the singular text.
                int hours = (int)elapsed.TotalHours;
                return hours == 1
                    ? I18N.Expressions.VCDateToElapsedTimeHourAgo
                    : string.Format(I18N.Expressions.VCDateToElapsedTimeHoursAgo, hours);
            }

            // There is no week or month bucket, so 45 days shows as 45 days.
            int days = (int)elapsed.TotalDays;
            return days == 1
                ? I18N.Expressions.VCDateToElapsedTimeDayAgo
                : string.Format(I18N.Expressions.VCDateToElapsedTimeDaysAgo, days);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // not implemented.
            return null;
        }
    }
}
