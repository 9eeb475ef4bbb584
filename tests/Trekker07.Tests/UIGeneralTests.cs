/*
 * Tests that ProcessExpression turns arithmetic text into its value and gives NaN for malformed or
 * empty text.
 */
using BaseForms;
using Xunit;

namespace Trekker07.Tests
{
    public class UIGeneralTests
    {
        [Theory]
        [InlineData("2*5", 10)]
        [InlineData("(1.5+2.5)/8", 0.5)]
        [InlineData("3-10", -7)]
        public void ProcessExpressionGivesTheValueOfAnArithmeticText(string expression, double expected)
        {
            Assert.Equal(expected, UIGeneral.ProcessExpression(expression));
        }

        [Theory]
        [InlineData("2*")]
        [InlineData("abc+1")]
        [InlineData("")]
        public void ProcessExpressionGivesNaNForAnInvalidText(string expression)
        {
            // The NaN result is checked through its text form.
            Assert.Equal("NaN", UIGeneral.ProcessExpression(expression).ToString());
        }
    }
}
