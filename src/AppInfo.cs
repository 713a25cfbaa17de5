using Microsoft.Win32;

namespace Opt_Del
{
    /// <summary>
    /// Product title, sheet names, run count and activation state.
    /// </summary>
    public static class AppInfo
    {
        public const string ProductTitle = "Opt_Del";

        public const string ResultsSheetName = "Results";

        //Read by FastVsWaste
        public const string PiecesSheetName = "Pieces";

        //Counts this completed run, keeps the count for the user and returns it
        public static int ar()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StringDecoder.bt(575180893) + ProductTitle))
            {
                int intUses = (int)key.GetValue("Runs", 0) + 1;
                key.SetValue("Runs", intUses);
                return intUses;
            }
        }

        //True only when the stored serial passes the check that frmOptDel_Load makes
        public static bool ao
        {
            get
            {
                LicenseChecker key = new LicenseChecker();
                key.az(StringDecoder.bt(575180893) + ProductTitle);
                return key.ht(StringDecoder.bt(575180921)) == StringDecoder.bt(575180899);
            }
        }
    }
}
