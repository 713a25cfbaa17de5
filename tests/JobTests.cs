/*
 * Runs the add-in's window end to end through the Window helper. Each test writes a sheet, opens
 * the window, clicks buttons, then checks the answered message and the cells on the results sheet.
 * The cases cover both layouts under both options, bad input, cancelling, the About window and the
 * run-count reminder.
 */
using ExcelDna.Integration;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Opt_Del.Tests
{
    /// <summary>
    /// One test for each job of the window, started as the add-in's command starts it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void OpenWindow_TitleCarriesNotActivatedMark()
        {
            Window window = new Window();
            Assert.Equal(AppInfo.ProductTitle + StringDecoder.bt(575181708), (string)window.Main.Invoke(new Func<string>(() => window.Main.Text)));
            Window.Close(window.Main);
            // Closed waits up to 30 seconds for ShowOptDel to return, so a window that never
            // closes fails here.
            Assert.True(window.Closed());
        }

        [Fact]
        public void PlainOnePass_WritesCutListLeftoversOffcutAndWholeBars()
        {
            // With the saw cut of 2 one 500 piece fills the 1000 bar; two are left.
            Window.Book("2", Window.Headers, "", ",500,3,,200,2", ",300,1,,400,1", ",,,,1000,1");
            Assert.Equal("   Reported pieces: 2/2  Waste ND/I:2", Window.Optimize(false));
            // Column 0 numbers the bar, column 1 is its length and column 2 the piece cut from it:
            // 300 on the 400 bar, 500 on the 1000 bar.
            Assert.Equal("1,400,300;2,1000,500", Window.Results(1, 2, 0, 2));
            Assert.Equal("500,2;,", Window.Results(1, 2, 4, 5));
            // Waste takes one saw cut per piece: 400 − 300 − 2 = 98 and 1000 − 500 − 2 = 498.
            Assert.Equal("1,98;2,498", Window.Results(1, 2, 7, 8));
            // Both 200 bars are shorter than every piece, so they are listed unused, length then
            // count.
            Assert.Equal("200,2;,", Window.Results(1, 2, 10, 11));
        }

        [Fact]
        public void PlainRandomTrials_FindsExactFills()
        {
            Window.Book("", Window.Headers, "", ",6,1,,10,2", ",5,2", ",4,1");
            Assert.Equal("   Reported pieces: 4/0  Waste ND/I:0", Window.Optimize(true));
            // Random trials may order the cut list differently, so only the sorted piece lengths
            // in column 2 are compared.
            object[,] cuts = (object[,])new ExcelReference(1, 4, 0, 2, AppInfo.ResultsSheetName).GetValue();
            Assert.Equal(new[] { 4.0, 5, 5, 6 }, Enumerable.Range(0, 4).Select(i => (double)cuts[i, 2]).OrderBy(x => x));
            // With a blank saw cut both 10 bars fill exactly, 6 + 4 and 5 + 5, so each bar's waste
            // is 0.
            Assert.Equal("1,0;2,0", Window.Results(1, 2, 7, 8));
        }

        [Fact]
        public void LabelledOnePass_WritesLabelsAndActivatesResults()
        {
            // Fitted with the saw cut of 10: 310 + 510 fill the 820 bar exactly.
            Window.Book("10", Window.Headers, "Material", "Steel,500,1,,100,1", "Alu,500,2,,820,1", "Steel,300,1", "Steel,700,1", "Alu,700,1");
            Assert.Equal("   Reported pieces: 2/4  Waste ND/I:1", Window.Optimize(false));
            Assert.Equal("Steel,1,820,500;Steel,1,820,300", Window.Results(1, 2, 0, 3));
            // The label column shifts each block one column to the right; row 4 is blank once the
            // three uncut lengths are listed, sorted by label and then by length.
            Assert.Equal("Alu,500,2;Alu,700,1;Steel,700,1;,,", Window.Results(1, 4, 5, 7));
            Assert.Equal("1,0", Window.Results(1, 1, 9, 10));
            Assert.Equal("100,1", Window.Results(1, 1, 12, 13));
            Assert.Equal(AppInfo.ResultsSheetName, Workbook.ActiveSheet);
        }

        [Fact]
        public void LabelledRandomTrials_KeepsLabelsWithLengths()
        {
            Window.Book("", Window.Headers, "Material", "Steel,6,1,,10,2", "Alu,5,2", "Pine,4,1");
            Assert.Equal("   Reported pieces: 4/0  Waste ND/I:0", Window.Optimize(true));
            object[,] cuts = (object[,])new ExcelReference(1, 4, 0, 3, AppInfo.ResultsSheetName).GetValue();
            // Pairing column 0 with column 3 checks that each label stays on the row of its own
            // length, whatever the order.
            Assert.Equal(new[] { "Alu 5", "Alu 5", "Pine 4", "Steel 6" }, Enumerable.Range(0, 4).Select(i => cuts[i, 0] + " " + cuts[i, 3]).OrderBy(x => x));
            Assert.Equal("1,0;2,0", Window.Results(1, 2, 9, 10));
        }

        /// <summary>
        /// The first two cases each change one header cell, B10 or E10; the third puts text where
        /// the saw cut belongs, in C8.
        /// </summary>
        [Theory]
        [InlineData("", ",Stock,,,Number of Stock", "Place cursor at the start of the data before clicking the Optimize button")]
        [InlineData("", ",Stock Size,,,Number", "Place cursor at the start of the data before clicking the Optimize button")]
        [InlineData("saw", Window.Headers, "Specified cast is not valid.")]
        public void BadInput_IsReportedAndNothingRuns(string c8, string headers, string message)
        {
            Window.Book(c8, headers, "", ",500,1,,1000,1");
            Window window = new Window();
            window.Click("cmdOptimize");
            Assert.Equal(message, window.Message());
            Assert.Equal(",", Window.Results(1, 1, 0, 1));
            Window.Close(window.Main);
            Assert.True(window.Closed());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Cancel_ReportsCancelledAndWritesNothing(bool button)
        {
            // No 11 piece fits a 10 bar and there are 20000 bars, so the test counts on the run
            // still being busy when the cancel arrives.
            Window.Book("", Window.Headers, "", ",11,50,,10,20000");
            Window window = new Window();
            window.Click("cmdOptimize");
            if (button)
            {
                window.Click("cmdClose");
            }
            else
            {
                Window.Close(window.Main);
            }
            Assert.Equal("Process cancelled", window.Message());
            Assert.True(window.Closed());
            Assert.Equal(",", Window.Results(1, 1, 0, 1));
        }

        [Fact]
        public void About_ShowsTitleAndVersion()
        {
            Window window = new Window();
            window.Click("cmdAbout");
            System.Windows.Forms.Form about = Window.Wait(f => f is frmAbout);
            // The About window's control texts are joined on its own thread, since it belongs to
            // the Window thread.
            Assert.Contains(AppInfo.ProductTitle, (string)about.Invoke(new Func<string>(() => string.Join(" ", about.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.Text)))));
            Window.Close(about);
            Window.Close(window.Main);
            Assert.True(window.Closed());
        }

        [Fact]
        public void AfterFiftyRuns_EveryRunShowsTheReminderWithTheCount()
        {
            Window.Book("", Window.Headers, "", ",5,1,,10,1");
            Window.Reminder = null;
            // At most 51 runs: AppInfo.ar keeps the count in the registry across sessions, so the
            // reminder can come on any pass.
            for (int i = 0; i <= 50 && Window.Reminder == null; i++)
            {
                Window.Optimize(false);
            }
            // The title holds no digit, so the first number is the count: "... has been run 51
            // times." gives 51.
            int uses = int.Parse(Regex.Match(Window.Reminder, @"\d+").Value);
            Assert.True(uses > 50);
            Window.Reminder = null;
            Window.Optimize(false);
            // The very next run must show the reminder again, with the count one higher.
            Assert.Contains((uses + 1).ToString(), Window.Reminder);
        }
    }
}
