using ExcelDna.Integration;
using System;

namespace OptDelExample
{
    /// <summary>
    /// Excel's part: opens the workbook folder args[0], makes sheet args[1] active (default: the
    /// first sheet), runs the add-in's command and saves the workbook back to the folder.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Workbook.Open(args[0]);
            if (args.Length > 1)
            {
                XlCall.Excel(XlCall.xlcWorkbookActivate, args[1]);
            }
            Opt_Del.AddIn.ShowOptDel();
            Workbook.Save(args[0]);
        }
    }
}
