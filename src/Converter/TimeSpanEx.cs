namespace Dorbevio.API.Utilities.Utility.Converter
{
    using System;
    using System.Xml;

    /// <summary>
    /// Extension helpers converting between TimeSpan and ISO 8601 duration text, for example 1h30m
    /// gives "PT1H30M".
    /// </summary>
    public static class TimeSpanEx
    {
        /// <summary>
        ///  Convert TimeSpan to ISO 8601
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToIso8601(this TimeSpan value)
        {
            return XmlConvert.ToString(value);
        }

        /// <summary>
        /// Convert to TimeSpan
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static TimeSpan ToTimeSpan(this string value)
        {
            // Null, empty or whitespace input becomes a zero duration. Malformed text still throws
            // FormatException from XmlConvert.
            if (string.IsNullOrWhiteSpace(value))
            {
                value = "PT0S";
            }

            return XmlConvert.ToTimeSpan(value);
        }

        /// <summary>
        /// Convert to Nullable TimeSpan
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static TimeSpan? ToTimeSpanN(this string value)
        {
            // Unlike ToTimeSpan, blank or malformed input gives null here instead of zero or an
            // exception.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            try
            {
                return XmlConvert.ToTimeSpan(value);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
