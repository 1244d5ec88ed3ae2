/*
 * WPF value converter that turns a DateTime into text chosen by a string ConverterParameter, and
 * parses text back into a DateTime. It also has a static helper that puts a time-of-day string
 * onto a given date. ConvertBack returns null for null or unparsable input rather than throwing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Evrolor.Zeiterfassung.Data.Exceptions;

namespace Evrolor.Common.Converters
{
    public class FormatingDateTime : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
			// Default text is the date mask, used for null values and unknown parameters; Time24
			// starts empty instead, so a missing time shows nothing.
			string text="  .  .    ";
			if(((string)parameter).Equals("Time24")) text="";
			if(value!=null) 
			{
				DateTime date = (DateTime) value;
	            string sParameter = (string) parameter;
				switch(sParameter)
				{
					case "DateAndMonthIsSet":
						text = string.Format(culture, "{0:MMM dd}", date);
						break;
					case "FullDateIsSet":
						text = string.Format(culture, "{0:dd.MM.yyyy}", date);
						break;
					case "FullDateTime":
						text = string.Format(culture, "{0:dd.MM.yyyy HH:mm:ss}", date);
						break;
					case "Time24":
						text = string.Format(culture, "{0:HH:mm}", date);
						break;
					case "ToLongDateString":
						// Unlike the other cases, this ignores the culture argument and uses the
						// thread's current culture.
						text = date.ToLongDateString();
						break;
					// Returns the mask whatever the date is.
					case "DateAndMonthIsEmpty":
						text = "  .  .    ";
						break;
				}
			}
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
			if (value==null) return null;

            string dateString = (string) value;
			DateTime date;
            string sParameter = (string) parameter;
            switch(sParameter)
			{
				case "DateAndMonthIsSet":
					// Month-day text has no year, so the current year is appended before parsing:
					// Mar 05 becomes Mar 05 followed by the current year.
					dateString = dateString + " " + DateTime.Now.Year;
					break;
			}

            // Text that does not parse under the given culture yields null instead of an
            // exception.
            if(!DateTime.TryParse(dateString, culture, DateTimeStyles.None, out date))
            {
                return null;
            }
            else
            {
                return date;
            }
        }

        public static DateTime? ConvertTimeStringToDateTime(string timeString, DateTime datum)
        {
            DateTime? result=null;
            if (!timeString.Trim().Equals(string.Empty))
            {
                TimeSpan time;
                // Non-blank text that is not a TimeSpan throws the project's ApplicationException
                // with an empty message.
                if(!TimeSpan.TryParse(timeString, out time)) throw new Evrolor.Zeiterfassung.Data.Exceptions.ApplicationException("");
                // Only hours and minutes are kept: 1.08:30 (one day, 8 h 30 min) gives 08:30:00 on
                // datum's date, so days and seconds are dropped.
                result = new DateTime(datum.Year, datum.Month, datum.Day, time.Hours, time.Minutes, 0, 0);
            }
            return result;
        }
    }
}
