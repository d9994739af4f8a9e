/*
 * Pins the lenient conversions in DataConvert and its extension methods. Bad, null or overflowing
 * input gives zero or false rather than an exception. Quantities round down to whole lots of 100.
 * Date and time values pack into integers that GetDateTime unpacks again.
 */
using System;
using Quant.Common.Utils;
using Quant.Core;
using Quant.Framework.Utils;
using Xunit;

namespace Quant.Common.Tests
{
    public class ConvertTests
    {
        [Fact]
        public void ConversionsGiveZeroOnBadInput()
        {
            Assert.Equal(0, DataConvert.ToInt32("abc"));
            Assert.Equal(0, DataConvert.ToInt32(null));
            // Eleven digits exceed Int32, so the expected result is zero rather than an overflow
            // exception.
            Assert.Equal(0, DataConvert.ToInt32("99999999999"));
            // A decimal string is accepted and cut to whole units; 12.9m likewise gives 12, not
            // 13.
            Assert.Equal(100, DataConvert.ToInt32("100.00"));
            Assert.Equal(12, DataConvert.ToInt32(12.9m));
            Assert.Equal(0m, DataConvert.ToDecimal(""));
            // The comma is neither a decimal point nor a group separator here, so the whole text
            // fails to parse and gives zero.
            Assert.Equal(0m, DataConvert.ToDecimal("1,5"));
            Assert.Equal(-1.5m, DataConvert.ToDecimal("-1.5"));
            Assert.True(DataConvert.ToBoolean(true));
            Assert.False(DataConvert.ToBoolean("yes"));
            Assert.False(DataConvert.ToBoolean(null));

            string none = null;
            Assert.Equal(0, none.ToInt32());
            Assert.Equal(60m, 60.ToDecimal());
        }

        [Fact]
        public void QuantityRoundsDownToBoardLot()
        {
            Assert.Equal(200m, 299.99m.GetQuantity());
            Assert.Equal(100m, 100m.GetQuantity());
            Assert.Equal(0m, 99m.GetQuantity());
        }

        [Fact]
        public void DateAndTimeNumbersMatchGetDateTime()
        {
            var time = new DateTime(2024, 1, 3, 9, 5, 7, 42);
            Assert.Equal(20240103, DateTimeUtils.GetDate(time));
            Assert.Equal(90507, DateTimeUtils.GetTime(time));
            // With 9 as the argument the milliseconds are appended: 9:05:07.042 becomes 90507042,
            // and GetDateTime takes the same 9 to split it back.
            Assert.Equal(90507042, time.GetTime(9));
            Assert.Equal(time, DateTimeUtils.GetDateTime(20240103, 90507042, 9));
        }
    }
}
