/*
 * Checks the input rules in both layouts, plain and with a label column: a row missing a length or
 * a count is skipped, and a piece count must be whole and at most 20000.
 */
using Xunit;

namespace Opt_Del.Tests
{
    /// <summary>
    /// The rules that loading the sheet rests on, in both layouts.
    /// </summary>
    public class RuleTests
    {
        [Theory]
        [InlineData("", "", "1,450,400")]
        [InlineData("Material", "Steel", "Steel,1,450,400")]
        public void HalfFilledRows_AreSkipped(string a11, string label, string cutList)
        {
            // Only the third row has both lengths and both counts; the first lacks the counts and
            // the second the lengths, so only 400 is cut from 450.
            Window.Book("", Window.Headers, a11, label + ",500,,,1000,", label + ",,3,,,2", label + ",400,1,,450,1");
            Assert.Equal("   Reported pieces: 1/0  Waste ND/I:0", Window.Optimize(false));
            Assert.Equal(cutList, Window.Results(1, 1, 0, cutList.Split(',').Length - 1));
        }

        [Theory]
        [InlineData("", "")]
        [InlineData("Material", "Steel")]
        public void PieceCount_IsWholeAndAtMost20000(string a11, string label)
        {
            // 2.5 fails whole-number parsing and 20001 fails the limit; each failing case is
            // answered and its window closed before the next.
            foreach (string count in new[] { "2.5", "20001" })
            {
                Window.Book("", Window.Headers, a11, label + ",7," + count);
                Window window = new Window();
                window.Click("cmdOptimize");
                Assert.Equal(count == "2.5" ? "Input string was not in a correct format." : "This version only optimizes up to 20000 stock lengths, remove duplicates", window.Message());
                Window.Close(window.Main);
                Assert.True(window.Closed());
            }
            // 20000 itself passes, and with no bars listed all 20000 pieces are reported uncut.
            Window.Book("", Window.Headers, a11, label + ",7,20000");
            Assert.Equal("   Reported pieces: 0/20000  Waste ND/I:0", Window.Optimize(false));
        }
    }
}
