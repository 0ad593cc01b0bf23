/*
 * Builds file names from the current local time, optionally wrapped with a prefix, suffix and
 * extension, or returns only the timestamp text. Each method reads DateTime.Now separately for
 * every field and keeps no state.
 */
namespace Dorbevio.API.Utilities.Utility.FileIo
{
    using System;
    using System.Globalization;

    public class FileNameGenerator
    {
        public static string GenerateTimestampFilename(string filePrefix, string fileSuffix, string fileExtension)
        {
            var filename = string.Empty;

            if (!string.IsNullOrEmpty(filePrefix))
            {
                filename = filePrefix + "_";
            }

            // Gives yyyyMMdd, an underscore, then TimeOfDay with its colons removed, so a time of
            // 14:30:05.1234567 becomes 143005.1234567; the dot and fraction appear whenever the
            // time has sub-second ticks.
            filename = filename + DateTime.Now.Year
                       + DateTime.Now.Month.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')
                       + DateTime.Now.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0') + "_"
                       + DateTime.Now.TimeOfDay.ToString().Replace(":", string.Empty);

            if (!string.IsNullOrEmpty(fileSuffix))
            {
                filename = filename + "_" + fileSuffix;
            }

            // "txt" and ".txt" both end as ".txt"; a null or empty extension appends nothing, so
            // the name gets no dot.
            if (!string.IsNullOrEmpty(fileExtension) && fileExtension[0] != '.')
            {
                filename += ".";
            }

            filename += fileExtension;

            return filename;
        }

        public static string GetTimestampStringForFileName(bool shortFormat = false)
        {
            if (shortFormat)
            {
                // The short form is yyyy-MM-dd_HHmmss, with every part except the year zero-padded
                // (9:05:07 gives 090507) and no fraction of a second.
                return DateTime.Now.Year.ToString(CultureInfo.InvariantCulture) + '-'
                       + DateTime.Now.Month.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0') + '-'
                       + DateTime.Now.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0') + '_'
                       + DateTime.Now.Hour.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')
                       + DateTime.Now.Minute.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')
                       + DateTime.Now.Second.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0');
            }
            else
            {
                return DateTime.Now.Year
                       + DateTime.Now.Month.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0')
                       + DateTime.Now.Day.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0') + "_"
                       + DateTime.Now.TimeOfDay.ToString().Replace(":", string.Empty);
            }
        }
    }
}
