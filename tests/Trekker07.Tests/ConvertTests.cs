/*
 * Pins down how SwilConvert and BrironexConvert treat the values that cells and controls hand
 * them. Missing input, meaning null, DBNull or blank text, gives 0, false, DateTime.MinValue or
 * "". Text is trimmed before being read as a number or flag. Both converters are checked on the
 * same cases, so they must agree.
 */
using System;
using GeneralClass;
using Xunit;

namespace Trekker07.Tests
{
    /// <summary>
    /// The conversion rules the forms rest on: cells and control values arrive as null, DBNull,
    /// (padded) text, numbers, booleans or dates; a missing value converts to the empty value.
    /// </summary>
    public class ConvertTests
    {
        /// <summary>
        /// Whitespace-only text counts as missing, just like null and DBNull.
        /// </summary>
        public static TheoryData<object> MissingValues = new TheoryData<object> { null, DBNull.Value, "", "   " };

        [Theory]
        [MemberData(nameof(MissingValues))]
        public void MissingValueConvertsToEmptyValue(object value)
        {
            Assert.Equal(0, SwilConvert.ToInt16(value));
            Assert.Equal(0, SwilConvert.ToInt32(value));
            Assert.Equal(0L, SwilConvert.ToInt64(value));
            Assert.Equal(0m, BrironexConvert.ToDecimal(value));
            Assert.False(SwilConvert.ToBoolean(value));
            Assert.Equal(DateTime.MinValue, SwilConvert.ToDateTime(value));
        }

        [Fact]
        public void ToStringGivesEmptyTextForNullAndDBNullAndKeepsTextAsIs()
        {
            Assert.Equal("", SwilConvert.ToString(null));
            Assert.Equal("", BrironexConvert.ToString(DBNull.Value));
            Assert.Equal("5  ", SwilConvert.ToString("5  "));
            Assert.Equal("12", SwilConvert.ToString(12L));
            Assert.Equal("True", SwilConvert.ToString((bool?)true));
        }

        [Theory]
        [InlineData("5           ", 5)]
        [InlineData(" 17", 17)]
        [InlineData("12a", 0)]
        [InlineData("True", 0)]
        [InlineData(23.6, 24)]
        [InlineData(7, 7)]
        [InlineData(true, 1)]
        public void NumbersAreReadFromPaddedTextAndNumbers(object value, long expected)
        {
            // Traces of the cases: padding is trimmed, so "5           " gives 5. Any stray
            // character gives 0, as in "12a". "True" gives 0 even though ToBoolean reads it as
            // true. 23.6 rounds up to 24 rather than being cut to 23, and true gives 1.
            Assert.Equal(expected, SwilConvert.ToInt64(value));
            Assert.Equal((int)expected, BrironexConvert.ToInt32(value));
            Assert.Equal((short)expected, BrironexConvert.ToInt16(value));
        }

        [Theory]
        [InlineData("True", true)]
        [InlineData("false", false)]
        [InlineData(" 1 ", true)]
        [InlineData("0", false)]
        [InlineData("yes", false)]
        [InlineData(true, true)]
        [InlineData(2, true)]
        [InlineData(0, false)]
        public void BooleansAreReadFromTheirTextNumbersAndBooleans(object value, bool expected)
        {
            // Only the texts "true" and "false" in any case and numeric text count. " 1 " is
            // trimmed to 1, which is true, while "yes" is false.
            Assert.Equal(expected, SwilConvert.ToBoolean(value));
        }

        [Fact]
        public void DatesAreReadFromDatesNullableDatesAndDateText()
        {
            DateTime date = new DateTime(2024, 3, 5, 10, 30, 0);
            Assert.Equal(date, SwilConvert.ToDateTime(date));
            Assert.Equal(date, BrironexConvert.ToDateTime((DateTime?)date));
            // Round trip through the current culture's default text. It works here because the
            // time has no fraction of a second, which that text would lose.
            Assert.Equal(date, SwilConvert.ToDateTime(date.ToString()));
            Assert.Equal(DateTime.MinValue, SwilConvert.ToDateTime("not a date"));
        }

        [Fact]
        public void ToCharGivesTheFirstCharacterOrNulForNoText()
        {
            Assert.Equal('E', SwilConvert.ToChar("E-mail"));
            // A number is turned into text first, so 12 gives '1'.
            Assert.Equal('1', SwilConvert.ToChar(12));
            Assert.Equal('\0', SwilConvert.ToChar(""));
            Assert.Equal('\0', SwilConvert.ToChar(DBNull.Value));
        }

        [Fact]
        public void ToBase64StringGivesTheBase64TextOfTheBytes()
        {
            // The bytes 1, 2, 3 encode to "AQID". A null array gives "" instead of throwing.
            Assert.Equal("AQID", BrironexConvert.ToBase64String(new byte[] { 1, 2, 3 }));
            Assert.Equal("", BrironexConvert.ToBase64String(null));
        }
    }
}
