/*
 * Exercises the duration converters both ways between TimeSpan and ISO 8601 text. ToTimeSpan gives
 * zero for blank text and throws on malformed text, where ToTimeSpanN gives null.
 */
namespace Dorbevio.API.Utilities.Utility.Tests
{
    using System;
    using Dorbevio.API.Utilities.Utility.Converter;
    using Xunit;

    public class ConverterTests
    {
        [Fact]
        public void DurationToTextAndBack()
        {
            // One hour, thirty minutes and zero seconds, so the text has no seconds part.
            var duration = new TimeSpan(1, 30, 0);

            Assert.Equal("PT1H30M", duration.ToIso8601());
            Assert.Equal(duration, "PT1H30M".ToTimeSpan());
            Assert.Equal(duration, "PT1H30M".ToTimeSpanN());
        }

        [Fact]
        public void BlankTextGivesZeroOrNull()
        {
            Assert.Equal(TimeSpan.Zero, " ".ToTimeSpan());
            Assert.Null(((string)null).ToTimeSpanN());
        }

        [Fact]
        public void MalformedTextThrowsOrGivesNull()
        {
            Assert.Throws<FormatException>(() => "1h30m".ToTimeSpan());
            Assert.Null("1h30m".ToTimeSpanN());
        }
    }
}
