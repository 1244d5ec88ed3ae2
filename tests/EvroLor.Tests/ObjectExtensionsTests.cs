/*
 * Exercises the conversion extensions used on database reader values. Each conversion is expected
 * to return its default, or null for the nullable forms, when the input is null, DBNull, the text
 * NULL, blank, unparseable or out of range. Bool conversion accepts 1, -1 and true as true. A
 * failed decimal conversion is expected to write one error entry to the application log per call.
 */
using System;
using System.Linq;
using EvroLor.Utils;
using EvroLor.Utils.Data;
using EvroLor.Utils.Data.BL;
using Xunit;

namespace EvroLor.Tests
{
    /// <summary>
    /// Tests in the Database collection run one after another, so log counts and shared rows are
    /// not changed by a parallel test.
    /// </summary>
    [Collection("Database")]
    public class ObjectExtensionsTests
    {
        [Fact]
        public void ReaderValuesFallBackToTheirDefaults()
        {
            Assert.Equal("x", DBNull.Value.ToStringOrDefault("x"));
            Assert.Equal("x", "NULL".ToStringOrDefault("x"));
            Assert.Null(" ".ToStringOrNull());
            Assert.Equal(5, ((object)null).ToIntOrDefault(5));
            Assert.Equal(5, "x".ToIntOrDefault(5));
            Assert.Equal(12L, "12".ToLongOrDefault());
            Assert.Equal(5L, "x".ToLongOrDefault(5));
            // -1 is out of byte range, so the default 5 comes back instead of a converted value.
            Assert.Equal((byte)5, "-1".ToByteOrDefault(5));
            Assert.Equal(5f, "x".ToFloatOrDefault(5));
            Assert.Equal(7ul, 7L.ToULongOrDefault());
            Assert.Equal(5ul, "-1".ToULongOrDefault(5));
            Assert.Null(DBNull.Value.ToIntOrNull());
            Assert.Equal(TimeSpan.FromSeconds(90), "90".ToTimeSpanOrDefault(TimeSpan.Zero));
            // Only a plain count of seconds is read: 90 becomes 1.5 minutes, while text in
            // hours:minutes form gives the default.
            Assert.Equal(TimeSpan.Zero, "1:30".ToTimeSpanOrDefault(TimeSpan.Zero));
            Assert.Equal(DBNull.Value, ((object)null).ToObjectOrDBNull());
            Assert.Equal(3, 3.ToObjectOrDBNull());
        }

        [Fact]
        public void BoolReadsOneMinusOneAndText()
        {
            Assert.True("1".ToBoolOrDefault());
            Assert.True((-1).ToBoolOrDefault());
            Assert.True(true.ToBoolOrDefault());
            Assert.False("0".ToBoolOrDefault());
            Assert.True(((object)null).ToBoolOrDefault(true));
            Assert.True("".ToBoolOrDefault(true));
            Assert.False("0".ToBoolOrDefault(true));
            Assert.Equal(1, true.FromBoolToInt());
            Assert.Equal(0, ((object)null).FromBoolToInt());
        }

        [Fact]
        public void BadDecimalGivesDefaultAndLogsTheError()
        {
            // The log count is taken before and after. Only the two conversions of unparseable
            // text add entries (the default form and the nullable form), so the count rises by
            // exactly two. Null input and a real double are expected to log nothing.
            int before = AppLogManager.GetCountAllLogs();

            Assert.Equal(5m, "kein Betrag".ToDecimalOrDefault(5m));
            Assert.Null(((object)"kein Betrag").ToDecimalOrNull());
            Assert.Null(((object)null).ToDecimalOrNull());
            Assert.Equal(2.5m, 2.5.ToDecimalOrDefault());

            Assert.Equal(before + 2, AppLogManager.GetCountAllLogs());
            // The newest entry of the last day must have the Error type.
            Assert.Equal(LogErrorTyp.Error, AppLogManager.GetLogs(DateTimeOffset.Now.AddDays(-1), true, false, false).Last().ErrorTyp);
        }
    }
}
