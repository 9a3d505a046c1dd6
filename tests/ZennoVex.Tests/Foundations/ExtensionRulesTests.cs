/*
 * Checks the numeric helpers' boundary rules: both bounds of a range count as inside it, clamping
 * keeps values in range, a byte array's size is given in megabytes, and time-zone offsets in
 * seconds become hours, including offsets that are not whole hours.
 */
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using Xunit;

namespace ZennoVex.Tests.Foundations
{
    public class ExtensionRulesTests
    {
        [Fact]
        public void IsWithinIncludesBothBounds()
        {
            Assert.True(1.IsWithin(1, 3));
            Assert.True(3.IsWithin(1, 3));
            Assert.False(4.IsWithin(1, 3));
        }

        [Fact]
        public void ClampKeepsValueInRangeAndPrefersMax()
        {
            Assert.Equal(2.0, 5.0.Clamp(0.0, 2.0));
            Assert.Equal(0.0, (-1.0).Clamp(0.0, 2.0));
            // When min exceeds max, the result is max: clamping 3.0 to (4.0, 1.0) gives 1.0.
            Assert.Equal(1.0, 3.0.Clamp(4.0, 1.0));
        }

        [Fact]
        public void SizeInMbCountsElements()
        {
            // 2 × 1024 × 1024 elements give exactly 2.0, so a megabyte here is 1024² bytes; a null
            // array gives null.
            Assert.Equal(2.0, new byte[2 * 1024 * 1024].GetSizeInMB());
            Assert.Null(((byte[])null).GetSizeInMB());
        }

        [Theory]
        [InlineData(-39600, -11)]
        [InlineData(-14400, -4)]
        [InlineData(-10800, -3)]
        [InlineData(-12600, -3.5)]
        [InlineData(19800, 5.5)]
        [InlineData(20700, 5.75)]
        [InlineData(43200, 12)]
        public void TimeZoneOffsetInSecondsGivesHours(double seconds, double hours)
        {
            // Hours are the seconds divided by 3600: 20700 / 3600 = 5.75, and -12600 gives -3.5.
            Assert.Equal(hours, TimeZoneHelper.ToWindowsTimeZoneOffset(seconds));
        }
    }
}
