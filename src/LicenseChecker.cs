using Microsoft.Win32;
using System;

namespace Opt_Del
{
    /// <summary>
    /// Reads the stored serial from the current user's registry.
    /// </summary>
    public class LicenseChecker
    {
        private string strKeyPath;

        //Selects the current user's registry key of that path
        public void az(string strPath)
        {
            strKeyPath = strPath;
        }

        //The value stored under that name, or an empty string when there is none
        public string ht(string strName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strKeyPath))
            {
                return key == null ? String.Empty : Convert.ToString(key.GetValue(strName, String.Empty));
            }
        }
    }
}
