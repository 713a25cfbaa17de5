// Stand-in for Excel-DNA: the value of a blank cell.
namespace ExcelDna.Integration
{
    public sealed class ExcelEmpty
    {
        internal static readonly ExcelEmpty Value = new ExcelEmpty();

        private ExcelEmpty()
        {
        }
    }
}
