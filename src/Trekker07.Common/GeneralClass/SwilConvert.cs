using System;
using System.Globalization;

namespace GeneralClass
{
    /// <summary>
    /// Converts cell and control values (null, DBNull, text, numbers, booleans, dates) to the
    /// types the forms work with. A missing, empty or unreadable value converts to the type's
    /// empty value: "", 0, false, DateTime.MinValue or '\0'. Text is read in the current culture.
    /// </summary>
    public class SwilConvert
    {
        /// <summary>
        /// The text of the value; "" for null and DBNull.
        /// </summary>
        public static string ToString(object value)
        {
            return value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public static short ToInt16(object value)
        {
            return Convert.ToInt16(ToDecimal(value));
        }

        public static int ToInt32(object value)
        {
            return Convert.ToInt32(ToDecimal(value));
        }

        public static long ToInt64(object value)
        {
            return Convert.ToInt64(ToDecimal(value));
        }

        /// <summary>
        /// The number in the value. Text may be padded with blanks; text that is not a number
        /// gives 0. A number with decimals rounds to the nearest whole number (halves to the even
        /// one) when it is taken on to an integer type.
        /// </summary>
        public static decimal ToDecimal(object value)
        {
            if (IsMissing(value))
            {
                return 0;
            }
            string text = value as string;
            if (text == null)
            {
                return Convert.ToDecimal(value, CultureInfo.CurrentCulture);
            }
            decimal result;
            return decimal.TryParse(text.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out result) ? result : 0;
        }

        /// <summary>
        /// True for true, for the text "True" (any case) and for a number other than 0 (also as
        /// text, e.g. "1"); false for everything else.
        /// </summary>
        public static bool ToBoolean(object value)
        {
            if (IsMissing(value))
            {
                return false;
            }
            string text = value as string;
            if (text == null)
            {
                return Convert.ToBoolean(value, CultureInfo.CurrentCulture);
            }
            bool result;
            if (bool.TryParse(text.Trim(), out result))
            {
                return result;
            }
            return ToDecimal(text) != 0;
        }

        /// <summary>
        /// The date of a DateTime (also a set DateTime?) or of date text; DateTime.MinValue for a
        /// missing value or text that is not a date.
        /// </summary>
        public static DateTime ToDateTime(object value)
        {
            if (IsMissing(value))
            {
                return DateTime.MinValue;
            }
            string text = value as string;
            if (text == null)
            {
                return Convert.ToDateTime(value, CultureInfo.CurrentCulture);
            }
            DateTime result;
            return DateTime.TryParse(text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out result) ? result : DateTime.MinValue;
        }

        /// <summary>
        /// The first character of the value's text; '\0' when the text is empty.
        /// </summary>
        public static char ToChar(object value)
        {
            string text = ToString(value);
            return text.Length == 0 ? '\0' : text[0];
        }

        /// <summary>
        /// The Base64 text of the bytes; "" for null.
        /// </summary>
        public static string ToBase64String(byte[] value)
        {
            return value == null ? "" : Convert.ToBase64String(value);
        }

        /// <summary>
        /// Null, DBNull, or text that is empty or only blanks.
        /// </summary>
        private static bool IsMissing(object value)
        {
            return value == null || value is DBNull || (value is string && ((string)value).Trim().Length == 0);
        }
    }
}
