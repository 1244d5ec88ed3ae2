using System;
using System.Globalization;
using EvroLor.Utils.Data.BL;

namespace EvroLor.Utils.Data
{
    /// <summary>
    /// Tools für Datenkonvertierung von Objekten
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Wandelt einen Boolwert in einen Integer um.
        /// true = 1
        /// false = 0
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static int FromBoolToInt(this object input)
        {
            // Only text equal to "true", ignoring case, gives 1. Null, "1", "yes" and any other
            // text give 0.
            if (input != null)
            {
                if (input.ToString().ToLower() == "true")
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Wandelt das object in einen int um, falls das nicht geht wird 0 zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>int</returns>
        public static int ToIntOrDefault(this object input)
        {
            // Null, unparsable text and values outside the int range all give 0.
            return input.ToIntOrDefault(0);
        }

        /// <summary>
        /// Wandelt das object in einen int um, falls das nicht geht wird der Defaultwert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>int</returns>
        public static int ToIntOrDefault(this object input, int defaultValue)
        {
            int iReturnValue = defaultValue;

            // TryParse sets the out value to 0 on failure, so the default has to be put back. Null
            // skips parsing and keeps the default. Parsing uses the current culture, so "12.5" and
            // "3000000000" both give the default.
            if (input != null && !int.TryParse(input.ToString(), out iReturnValue))
                iReturnValue = defaultValue;

            return iReturnValue;
        }

        /// <summary>
        /// Wandelt das object in einen long um, falls das nicht geht wird 0 zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>long</returns>
        public static long ToLongOrDefault(this object input)
        {
            return input.ToLongOrDefault(0);
        }

        /// <summary>
        /// Wandelt das object in einen long um, falls das nicht geht wird der Defaultwert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>long</returns>
        public static long ToLongOrDefault(this object input, long defaultValue)
        {
            long iReturnValue = defaultValue;

            // Works like the int version. "9223372036854775808" overflows and gives the default.
            if (input != null && !long.TryParse(input.ToString(), out iReturnValue))
                iReturnValue = defaultValue;

            return iReturnValue;
        }

        /// <summary>
        /// Wandelt das object in einen Byte um, falls das nicht geht wird 0 zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Byte</returns>
        public static byte ToByteOrDefault(this object input)
        {
            return input.ToByteOrDefault(0);
        }

        /// <summary>
        /// Wandelt das object in einen Byte um, falls das nicht geht wird der Defaultwert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Byte</returns>
        public static byte ToByteOrDefault(this object input, byte defaultValue)
        {
            byte iReturnValue = defaultValue;

            // Only whole numbers from 0 to 255 parse. "256" and "-1" give the default.
            if (input != null && !byte.TryParse(input.ToString(), out iReturnValue))
                iReturnValue = defaultValue;

            return iReturnValue;
        }

        /// <summary>
        /// Wandelt das object in einen Decimal um, falls das nicht geht wird 0 zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Decimal</returns>
        public static decimal ToDecimalOrDefault(this object input)
        {
            return input.ToDecimalOrDefault(0);
        }

        /// <summary>
        /// Wandelt das object in einen Decimal um, falls das nicht geht wird der Defaultwert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Decimal</returns>
        public static decimal ToDecimalOrDefault(this object input, decimal defaultValue)
        {
            decimal iReturnValue = defaultValue;

            try
            {
                // Convert.ToDecimal goes through IConvertible. Strings are parsed in the current
                // culture, and true becomes 1. DBNull.Value throws InvalidCastException, so it is
                // logged here and the default is returned.
                if (input != null)
                    iReturnValue = Convert.ToDecimal(input);
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
            }

            return iReturnValue;
        }

        /// <summary>
        /// Wandelt das Object in einen Decimal um, der null zurückgibt wenn es nicht geht
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static decimal? ToDecimalOrNull(this object input)
        {
            decimal iReturnValue;

            try
            {
                // DBNull is checked before converting, so a database NULL gives null without
                // writing an error log entry. Other failed conversions are logged.
                if (input != null && input != System.DBNull.Value)
                {
                    iReturnValue = Convert.ToDecimal(input);
                    return iReturnValue;
                }
            }
            catch (Exception ex)
            {
                AppLogManager.Error(ex, LogAppModul.Null);
            }

            return null;
        }

        public static double? ToDoubleOrNull(this object input)
        {
            double iReturnValue = 0.0;
            bool result = false;

            // NumberStyles.Number allows a sign, a decimal separator and group separators but no
            // exponent. In a German culture "1.234,5" gives 1234.5, and "1e3" gives null.
            if (input != null)
                result = double.TryParse(input.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        public static double ToDoubleOrDefault(this object input, double defaultvalue = 0.0)
        {
            double iReturnValue = 0;
            bool result = false;

            if (input != null)
                result = double.TryParse(input.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return defaultvalue;
        }

        /// <summary>
        /// Wandelt das object in einen Integer um, falls es geht.
        /// andernfalls wird ein Null-Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static int? ToIntOrNull(this object input)
        {
            int iReturnValue = 0;
            bool result = false;

            // Null, empty text, decimals and values outside the int range give null, never 0.
            if (input != null)
                result = int.TryParse(input.ToString(), out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        /// <summary>
        /// Wandelt das object in einen Short um, falls das nicht geht wird ein Null-Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>short</returns>
        public static short? ToShortOrNull(this object input)
        {
            short iReturnValue = 0;
            bool result = false;

            // Accepts only -32768 to 32767. Larger values give null.
            if (input != null)
                result = short.TryParse(input.ToString(), out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        public static float? ToFloatOrNull(this object input)
        {
            float iReturnValue = 0;
            bool result = false;

            // Unlike the double methods, this uses the default float style, so an exponent such as
            // "1e3" parses.
            if (input != null)
                result = float.TryParse(input.ToString(), out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        public static float ToFloatOrDefault(this object input)
        {
            return input.ToFloatOrDefault(0);
        }

        /// <summary>
        /// Wandelt das object in einen float um, falls das nicht geht wird der Defaultwert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>float</returns>
        public static float ToFloatOrDefault(this object input, float defaultValue)
        {
            float iReturnValue = defaultValue;

            // Float style and current culture. On failure the out value is 0, so the default is
            // put back.
            if (input != null && !float.TryParse(input.ToString(), out iReturnValue))
                iReturnValue = defaultValue;

            return iReturnValue;
        }

        /// <summary>
        /// Wandelt das object in einen Bool um, falls es geht.
        /// andernfalls wird ein Null-Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool? ToBoolOrNull(this object input)
        {
            bool iReturnValue = false;
            bool result = false;

            // Only "true" or "false" parse, ignoring case. "1" and "0" give null here, unlike
            // ToBoolOrDefault.
            if (input != null)
                result = bool.TryParse(input.ToString(), out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        public static bool ToBoolOrDefault(this object input)
        {
            return input.ToBoolOrDefault(false);
        }

        /// <summary>
        /// Wandelt das object in einen Boolean um, falls das nicht geht wird der Defaultwert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Boolean</returns>
        public static bool ToBoolOrDefault(this object input, bool defaultValue)
        {
            bool iReturnValue = defaultValue;

            if (input != null)
            {
                // Numeric database flags come first: "1" or "-1" mean true and "0" means false.
                // Other numbers such as "2" fall through to bool.TryParse, fail, and return the
                // default.
                if (input.ToString() == "1" || input.ToString() == "-1") //false = 0, true = 1 oder -1
                    iReturnValue = true;
                else if (input.ToString() == "0")
                    iReturnValue = false;
                else if (!bool.TryParse(input.ToString(), out iReturnValue))
                    iReturnValue = defaultValue;
            }
            return iReturnValue;
        }

        public static DateTime? ToDateTimeOrNull(this object input)
        {
            DateTime iReturnValue = new DateTime();
            bool result = false;

            if (input != null)
                result = DateTime.TryParse(input.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        public static DateTime ToDateTimeOrDefault(this object input)
        {
            DateTime iReturnValue = new DateTime();
            bool result = false;

            if (input != null)
                result = DateTime.TryParse(input.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out iReturnValue);

            // Returns the fixed new DateTime(2000, 1, 1) instead of DateTime.MinValue, so callers
            // must not test for MinValue.
            if (result)
                return iReturnValue;
            else
                return new DateTime(2000, 1, 1);
        }

        /// <summary>
        /// Wandelt das object in einen DateTimeOffset um, falls es geht.
        /// andernfalls wird ein Standard-Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static DateTimeOffset ToDateTimeOffsetOrDefault(this object input)
        {
            DateTimeOffset iReturnValue = new DateTimeOffset();
            bool result = false;

            if (input != null)
                result = DateTimeOffset.TryParse(input.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return new DateTimeOffset(new DateTime(2000, 1, 1));
        }

        /// <summary>
        /// Wandelt das object in einen DateTimeOffset um, falls es geht.
        /// andernfalls wird ein Null-Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static DateTimeOffset? ToDateTimeOffsetOrNullt(this object input)
        {
            DateTimeOffset iReturnValue = new DateTimeOffset();
            bool result = false;

            if (input != null)
                result = DateTimeOffset.TryParse(input.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        /// <summary>
        /// Wandelt das Object in einen DateTimeOffset um, falls es geht.
        /// andernfalls wird ein Standard- Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static DateTimeOffset ToDateTimeOffsetOrDefault(this object input, DateTimeOffset defaultValue)
        {
            DateTimeOffset iReturnValue = new DateTimeOffset();
            bool result = false;

            if (input != null)
                result = DateTimeOffset.TryParse(input.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return defaultValue;
        }

        /// <summary>
        /// Wandelt das Object in einen DateTime um, falls es geht.
        /// andernfalls wird ein Standard- Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static DateTime ToDateTimeOrDefault(this object input, DateTime defaultValue)
        {
            DateTime iReturnValue = new DateTime();
            bool result = false;

            if (input != null)
                result = DateTime.TryParse(input.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return defaultValue;
        }

        public static TimeSpan? ToTimeSpanOrNull(this object input)
        {
            int result;

            // The text is read as whole seconds: "90" gives 00:01:30. "1:30" and "1.5" give null.
            if ((input != null) && (int.TryParse(input.ToString(), out result)))
                return TimeSpan.FromSeconds(result);
            else
                return null;
        }

        public static TimeSpan ToTimeSpanOrDefault(this object input, TimeSpan defaultValue)
        {
            if (input != null)
            {
                int result;
                // Same seconds rule as ToTimeSpanOrNull. Null or unparsable input gives the
                // default.
                if (int.TryParse(input.ToString(), out result))
                    return TimeSpan.FromSeconds(result);
            }
            return defaultValue;
        }

        /// <summary>
        /// Wandelt das Object in einen ULong um, falls es geht.
        /// andernfalls wird ein Null-Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static ulong? ToULongOrNull(this object input)
        {
            ulong iReturnValue = 0;
            bool result = false;

            if (input != null)
                result = ulong.TryParse(input.ToString(), out iReturnValue);

            if (result)
                return iReturnValue;
            else
                return null;
        }

        /// <summary>
        /// Wandelt das Object in einen ULong um, falls es geht.
        /// andernfalls wird 0 zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static ulong ToULongOrDefault(this object input)
        {
            return input.ToULongOrDefault(0);
        }

        /// <summary>
        /// Wandelt das Object in einen ULong um, falls es geht.
        /// andernfalls wird der Standard- Wert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static ulong ToULongOrDefault(this object input, ulong defaultValue)
        {
            ulong iReturnValue = defaultValue;

            // Negative text such as "-1" fails for ulong and gives the default.
            if (input != null && !ulong.TryParse(input.ToString(), out iReturnValue))
                iReturnValue = defaultValue;

            return iReturnValue;
        }

        /// <summary>
        /// Wandelt das Object in einen String um, falls es geht.
        /// andernfalls wird _"String.Empty"_ zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ToStringOrDefault(this object input)
        {
            return input.ToStringOrDefault(string.Empty);
        }

        /// <summary>
        /// Wandelt das Object in einen Object DBNull um, falls es geht.
        /// andernfalls wird _"object"_ zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static object ToObjectOrDBNullt(this object input)
        {
            // Same result as ToObjectOrDBNull. ADO.NET needs DBNull.Value to send SQL NULL.
            if (input == null)
                return DBNull.Value;
            else
                return input;
        }

        /// <summary>
        /// Wandelt das object in einen string um, falls das nicht geht wird der Defaultwert zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns>string</returns>
        public static string ToStringOrDefault(this object input, string defaultValue)
        {
            string ReturnValue = defaultValue;

            // Null, DBNull, empty or whitespace-only text, and "null" in any casing all give the
            // default. Any other text is returned untrimmed.
            if ((input != null) && (input != DBNull.Value) && (!string.IsNullOrWhiteSpace(input.ToString())) && (input.ToString().ToLower() != "null"))
                ReturnValue = input.ToString();

            return ReturnValue;
        }

        public static string ToStringOrNull(this object input)
        {
            return input.ToStringOrNull(null);
        }

        public static string ToStringOrNull(this object input, string defaultValue)
        {
            string ReturnValue = defaultValue;

            // Same filter as ToStringOrDefault, with null as the usual fallback.
            if ((input != null) && (input != DBNull.Value) && (!string.IsNullOrWhiteSpace(input.ToString())) && (input.ToString().ToLower() != "null"))
                ReturnValue = input.ToString();

            return ReturnValue;
        }

        /// <summary>
        /// Wandelt das Object in einen Object DBNull um, falls es geht.
        /// andernfalls wird _"object"_ zurückgegeben.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static object ToObjectOrDBNull(this object input)
        {
            // Values that are not null are returned unchanged. Only null is replaced.
            if (input != null)
                return input;
            else
                return DBNull.Value;
        }
    }
}
