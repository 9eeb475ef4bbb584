/*
 * Checks three helpers of General. Encrypt is deterministic, changes its input and is undone by
 * Decrypt even for non-ASCII text, and empty text maps to empty text both ways. GetNumber reads
 * the digits of a control name and gives 0 when there are none or the name is null. IsDigit holds
 * only for non-empty text made entirely of digits, so a leading space fails.
 */
using SystemClass;
using Xunit;

namespace Trekker07.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void DecryptGivesBackWhatEncryptWasGiven()
        {
            string encrypted = General.Encrypt("secret ünicode");
            Assert.NotEqual("secret ünicode", encrypted);
            Assert.Equal(encrypted, General.Encrypt("secret ünicode"));
            Assert.Equal("secret ünicode", General.Decrypt(encrypted));
            Assert.Equal("", General.Encrypt(""));
            Assert.Equal("", General.Decrypt(""));
        }

        [Theory]
        [InlineData("Ctrl12", 12)]
        [InlineData("Ctrl", 0)]
        [InlineData(null, 0)]
        public void GetNumberReadsTheDigitsOfAControlName(string name, long expected)
        {
            Assert.Equal(expected, General.GetNumber(name));
        }

        [Theory]
        [InlineData("123", true)]
        [InlineData("12a", false)]
        [InlineData(" 12", false)]
        [InlineData("", false)]
        public void IsDigitIsTrueOnlyForDigits(string text, bool expected)
        {
            Assert.Equal(expected, General.IsDigit(text));
        }
    }
}
