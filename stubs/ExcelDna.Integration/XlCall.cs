// Stand-in for Excel-DNA: the two Excel commands the add-in calls, run on the in-memory workbook.
using System;

namespace ExcelDna.Integration
{
    public static class XlCall
    {
        public const int xlSheetId = 1;
        public const int xlcWorkbookActivate = 2;

        public static object Excel(int xlFunction, params object[] parameters)
        {
            string strSheet = (string)parameters[0];
            Workbook.Sheet(strSheet);
            switch (xlFunction)
            {
                case xlSheetId:
                    // Gives the sheet's position as a double; Excel-DNA gives an ExcelReference.
                    return (double)Workbook.SheetNames.IndexOf(strSheet);
                case xlcWorkbookActivate:
                    Workbook.ActiveSheet = strSheet;
                    return true;
                default:
                    throw new ArgumentException("Unknown Excel function " + xlFunction);
            }
        }
    }
}
